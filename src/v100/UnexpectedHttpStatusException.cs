using System;
using System.Net.Http;
namespace Dalledex.TrayApiClient.v100
{
    /// <summary>
    /// Código HTTP não esperado
    /// </summary>
    public class UnexpectedHttpStatusException : Exception
    {
        /// <summary>
        /// Resposta HTTP obtida
        /// </summary>
        public HttpResponseMessage HttpResponseMessage { get; private set; }
        /// <summary>
        /// Código de retorno HTTP obtido
        /// </summary>
        public int StatusCode { get; private set; }
        /// <summary>
        /// Requisição que catalisou o código de saída
        /// </summary>
        public string RequestBody { get; set; }
        public string Content { get; set; } = string.Empty;
        /// <summary>
        /// Construtor do Exception UnexpectedHttpStatus
        /// </summary>
        public UnexpectedHttpStatusException(HttpResponseMessage httpResponseMessage) : base(httpResponseMessage?.ReasonPhrase)
        {
            this.HttpResponseMessage = httpResponseMessage;
            if (httpResponseMessage != null)
            {
                // Reading the body blocks on .Result. Any failure here is swallowed so that
                // building the exception never throws. In that case StatusCode or Content may stay
                // at their defaults, 0 and empty.
                try
                {
                    StatusCode = (int)httpResponseMessage.StatusCode;
                    if (httpResponseMessage.Content != null)
                    {
                        var content = httpResponseMessage.Content.ReadAsStringAsync().Result;
                        if (content != null)
                        {
                            Content = content;
                        }
                    }
                }
                catch (Exception) { }
            }
        }
    }
}
