using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;
namespace Dalledex.TrayApiClient.v100
{
    /// <summary>
    /// Resposta da API
    /// </summary>
    public class ClientResponse<T>
    {
        /// <summary>
        /// Código de retorno da API
        /// </summary>
        public int StatusCode { get; private set; }
        /// <summary>
        /// Objeto de retorno da API
        /// </summary>
        public T BodyObject { get; private set; }
        /// <summary>
        /// Indica se há conteúdo no retorno da API
        /// </summary>
        public bool HasBodyObject { get { return BodyObject != null; } }
        /// <summary>
        /// Corpo do retorno da API
        /// </summary>
        public string RawBody { get; private set; } = string.Empty;
        /// <summary>
        /// Construtor do Client Response
        /// </summary>
        public ClientResponse(int statusCode, string content, T payload)
        {
            this.StatusCode = statusCode;
            this.BodyObject = payload;
            // A null content keeps RawBody as the empty string, so RawBody is never null.
            if (content != null)
            {
                this.RawBody = content;
            }
        }
        /// <summary>
        /// Construtor do Client Response
        /// </summary>
        public ClientResponse(int statusCode, T payload)
        {
            this.StatusCode = statusCode;
            this.BodyObject = payload;
        }

        /// <summary>
        /// Cria o Client response através da httpResponseMessage
        /// </summary>
        public static async Task<ClientResponse<T>> Create(HttpResponseMessage httpResponseMessage)
        {
            // Only 200 and 201 count as success. Every other status, including other 2xx codes,
            // throws UnexpectedHttpStatusException.
            var httpStatusCode = (Int32)httpResponseMessage.StatusCode;
            var content = await httpResponseMessage.Content.ReadAsStringAsync();
            if (httpStatusCode == 200 || httpStatusCode == 201)
            {
                // An empty body deserializes to null, which leaves HasBodyObject false even on
                // success.
                var obj = JsonConvert.DeserializeObject<T>(content);
                return new ClientResponse<T>(httpStatusCode, content, obj);
            }
            else
            {
                throw new UnexpectedHttpStatusException(httpResponseMessage);
            }
        }
    }
}
