using System;
namespace Dalledex.TrayApiClient.v100
{
    /// <summary>
    /// Exceção de solicitação com falha.
    /// </summary>
    public class RequestException : Exception
    {
        /// <summary>
        /// Corpo da solicitação que catalisou o RequestException
        /// </summary>
        public string RequestBody { get; private set; } = string.Empty;
        /// <summary>
        /// Construtor da Exceção de solicitação com falha.
        /// </summary>
        public RequestException(string requestBody, Exception ex) : base("Ocorreu um erro ao comunicar-se com a API. InnerException e RequestBody podem conter mais detalhes.", ex)
        {
            // A null request body keeps RequestBody as the empty string. The message is fixed, and
            // the real cause is kept as the InnerException.
            if (requestBody != null)
            {
                RequestBody = requestBody;
            }
        }
    }
}
