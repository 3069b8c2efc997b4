using System;
namespace Dalledex.TrayApiClient.v100.Models
{
    /// <summary>
    /// Classe para mapear os Status da Tray
    /// </summary>
    public class SupportedStatuses
    {
        /// <summary>
        /// Status Tray: "A ENVIAR"
        /// </summary>
        public const String StatusAEnviar = "A ENVIAR";
        /// <summary>
        /// Status Tray: "A ENVIAR%"
        /// </summary>
        public const String StatusAEnviarTodos = "A ENVIAR%";
        /// <summary>
        /// Status Tray: "A RETIRAR"
        /// </summary>
        public const String StatusARetirar = "A RETIRAR";
        /// <summary>
        /// Status Tray: "AGUARDANDO ENVIO"
        /// </summary>
        public const String StatusAguardandoEnvio = "AGUARDANDO ENVIO";
        /// <summary>
        /// Status Tray: "AGUARDANDO PAGAMENTO"
        /// </summary>
        public const String StatusAguardandoPagamento = "AGUARDANDO PAGAMENTO";
        /// <summary>
        /// Status Tray: "CANCELADO"
        /// </summary>
        public const String StatusCancelado = "CANCELADO";
        /// <summary>
        /// Status Tray: "CANCELADO AUT"
        /// </summary>
        public const String StatusCanceladoAut = "CANCELADO AUT";
        /// <summary>
        /// Status Tray: "ENVIADO"
        /// </summary>
        public const String StatusEnviado = "ENVIADO";
        /// <summary>
        /// Status Tray: "FINALIZADO"
        /// </summary>
        public const String StatusFinalizado = "FINALIZADO";
        /// <summary>
        /// Status Tray: "PENDENTE"
        /// </summary>
        public const String StatusPendente = "PENDENTE";
        /// <summary>
        /// Status Tray: "PROBLEMAS NA ENTREGA"
        /// </summary>
        public const String StatusProblemasNaEntrega = "PROBLEMAS NA ENTREGA";
        /// <summary>
        /// Status Tray: "AGUARDANDO COLETA ML"
        /// </summary>
        public const String StatusAguardandoColetaML = "AGUARDANDO COLETA ML";
    }
}
