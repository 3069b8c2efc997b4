using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
namespace Dalledex.TrayApiClient.v100.Models
{
    /// <summary>
    /// Body de resposta 400
    /// </summary>
    public class Response400Body
    {
        /// <summary>
        /// Código de retorno
        /// </summary>
        public Int32 Code { get; set; }
        /// <summary>
        /// Url do funcionamento do recurso
        /// </summary>
        public String Url { get; set; }
        /// <summary>
        /// Status de saída
        /// </summary>
        public String Name { get; set; }
        /// <summary>
        /// Lista de causas
        /// </summary>
        public IDictionary<String, JToken> Causes { get; set; }
    }
}
