/*
 * Wraps AuthClient for COM callers, turning its async token requests into blocking calls.
 * Initialize must run first to build the client. Gerar and Atualizar each clear the last error,
 * wait for the request and return its parsed body. On failure they record an error code and
 * message on the instance and rethrow.
 */
using System;
using System.Runtime.InteropServices;
using Dalledex.TrayApiClient.v100.Clients;
using Dalledex.TrayApiClient.v100.Models.Auth;

namespace Dalledex.TrayApiClient.v100VBA
{
    [ProgId("ZaltaroTrayApiClient.AuthClient")]
    public class Auth
    {
        /// <summary>
        /// Stored in ErrorCode for any failure that is not an UnexpectedHttpStatusException.
        /// </summary>
        public const int E_EXCEPTION = 512;
        public const int E_UNEXPECTED_ACTION_EXCEPTION = 2048;

        /// <summary>
        /// Zero after a successful call; otherwise an HTTP status from the client, or E_EXCEPTION.
        /// </summary>
        public int ErrorCode { get; private set; }

        public string ErrorMessage { get; private set; } = string.Empty;

        public AuthClient Client { get; set; }

        public bool WasInitialized { get; private set; }

        public void Initialize(string baseAddress)
        {
            // An address that is not a valid absolute URI makes the Uri constructor throw, which
            // leaves WasInitialized false.
            if (string.IsNullOrEmpty(baseAddress))
                throw new ArgumentException("Nenhum Endereço Base fornecido.");

            Client = new AuthClient(new Uri(baseAddress));
            WasInitialized = true;
        }

        private void ResetState()
        {
            // This runs inside each method's try block, so a call made before Initialize records
            // E_EXCEPTION and the not-initialized message before rethrowing.
            CheckInitialization();
            ErrorCode = 0;
            ErrorMessage = string.Empty;
        }

        private void CheckInitialization()
        {
            if (!WasInitialized)
                throw new Exception("Cliente não inicializado.");
        }

        public AuthGerarResponse Gerar(string consumerKey, string consumerSecret, string code)
        {
            // These checks run before the try, so they throw without touching ErrorCode or
            // ErrorMessage, which keep the previous call's values.
            if (consumerKey == null) throw new ArgumentNullException(nameof(consumerKey));
            if (consumerSecret == null) throw new ArgumentNullException(nameof(consumerSecret));
            if (code == null) throw new ArgumentNullException(nameof(code));

            try
            {
                ResetState();
                // GetAwaiter().GetResult() blocks the calling thread and rethrows the task's own
                // exception instead of an AggregateException.
                return Client.PostAsync(consumerKey, consumerSecret, code).GetAwaiter().GetResult().BodyObject;
            }
            catch (Dalledex.TrayApiClient.v100.UnexpectedHttpStatusException ex)
            {
                ErrorCode = ex.StatusCode;
                ErrorMessage = ex.Message;
                throw ex;
            }
            catch (Exception ex)
            {
                ErrorCode = E_EXCEPTION;
                ErrorMessage = ex.Message;
                throw ex;
            }
        }

        public AuthAtualizarResponse Atualizar(string refreshToken)
        {
            if (refreshToken == null) throw new ArgumentNullException(nameof(refreshToken));

            try
            {
                ResetState();
                return Client.GetAsync(refreshToken).GetAwaiter().GetResult().BodyObject;
            }
            catch (Dalledex.TrayApiClient.v100.UnexpectedHttpStatusException ex)
            {
                ErrorCode = ex.StatusCode;
                ErrorMessage = ex.Message;
                throw ex;
            }
            catch (Exception ex)
            {
                ErrorCode = E_EXCEPTION;
                ErrorMessage = ex.Message;
                throw ex;
            }
        }
    }
}
