/*
 * COM-registered wrapper that lets a caller fetch tracking labels through MeliClient with blocking
 * calls. Initialize must run first with a base address and token; each later call checks that
 * flag, clears the error properties, sends the request and, on failure, records a code and message
 * before rethrowing.
 */
using Dalledex.TrayApiClient.v100;
using Clients = Dalledex.TrayApiClient.v100.Clients;
using Models = Dalledex.TrayApiClient.v100.Models;

namespace Dalledex.TrayApiClient.v100VBA
{
    [System.Runtime.InteropServices.ProgId("ZaltaroTrayApiClient.MeliClient")]
    public class Meli
    {
        public const int E_EXCEPTION = 0x200;
        public const int E_UNEXPECTED_ACTION_EXCEPTION = 0x800;

        private Clients.OrdersClient ordersClient;

        public int ErrorCode { get; private set; }

        public string ErrorMessage { get; private set; } = string.Empty;

        public Clients.MeliClient Client { get; set; }

        public bool WasInitialized { get; private set; }

        /// <summary>
        /// Null or empty inputs throw ArgumentException; an address that is not a valid absolute
        /// URI makes the Uri constructor throw, leaving WasInitialized false.
        /// </summary>
        public void Initialize(string baseAddress, string accessToken)
        {
            if (string.IsNullOrEmpty(baseAddress))
                throw new System.ArgumentException("Nenhum Endereço Base fornecido.");

            if (string.IsNullOrEmpty(accessToken))
                throw new System.ArgumentException("Nenhum Token de Acesso fornecido.");

            this.Client = new Clients.MeliClient(new System.Uri(baseAddress), accessToken);
            this.ordersClient = new Clients.OrdersClient(new System.Uri(baseAddress), accessToken);
            this.WasInitialized = true;
        }

        private void ResetState()
        {
            CheckInitialization();

            this.ErrorCode = 0;
            this.ErrorMessage = string.Empty;
        }

        private void CheckInitialization()
        {
            if (!this.WasInitialized)
                throw new System.Exception("Cliente não inicializado.");
        }

        public Models.Meli.MeliTrackingLabelsGetResponse GetLabel(string order)
        {
            try
            {
                // Called inside the try, so an uninitialized client is also caught below and
                // reported with E_EXCEPTION.
                ResetState();

                // Wraps the single order in a one-item list and returns only the deserialized
                // body.
                return Client.GetTrackingLabelsAsync(new System.Collections.Generic.List<string>() { order })
                    .ConfigureAwait(false).GetAwaiter().GetResult().BodyObject;
            }
            catch (UnexpectedHttpStatusException ex)
            {
                // HTTP status failures store the response's status code instead of E_EXCEPTION.
                this.ErrorCode = ex.StatusCode;
                this.ErrorMessage = ex.Message;

                throw ex;
            }
            catch (System.Exception ex)
            {
                // Every other failure, including the initialization check, is reported as
                // E_EXCEPTION with the exception's own message.
                this.ErrorCode = E_EXCEPTION;
                this.ErrorMessage = ex.Message;

                throw ex;
            }
        }
    }
}
