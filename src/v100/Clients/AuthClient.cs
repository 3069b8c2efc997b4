/*
 * Wraps the auth endpoint with two calls. GetAsync puts a refresh token into an
 * AuthAtualizarRequest and sends it as a query through the base GetAsync. PostAsync puts a
 * consumer key, consumer secret and code into an AutGerarRequest and sends it through the base
 * PostAsync. Both check their arguments for null before building a request, and each returns a
 * ClientResponse typed to the matching response model.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Dalledex.TrayApiClient.v100.Models.Auth;

namespace Dalledex.TrayApiClient.v100.Clients
{
    public class AuthClient : BaseClient
    {
        public const string ENDPOINT_NAME = "auth/";

        public AuthClient(Uri baseAddress, string accessToken) : base(baseAddress, ENDPOINT_NAME, accessToken)
        {
        }

        public AuthClient(Uri baseAddress) : base(baseAddress, ENDPOINT_NAME)
        {
        }

        public async Task<ClientResponse<AuthAtualizarResponse>> GetAsync(string refreshToken)
        {
            // The check is made here because AuthAtualizarRequest.GetQuery passes the token to
            // Uri.EscapeDataString, which throws on null. An empty string passes the check and
            // produces "refresh_token=" with no value.
            if(refreshToken == null)
            {
                throw new ArgumentNullException(nameof(refreshToken));
            }
            AuthAtualizarRequest request = new AuthAtualizarRequest() { RefreshToken = refreshToken };
            return await GetAsync<AuthAtualizarResponse>(ServicePath(), request).ConfigureAwait(false);
        }

        public async Task<ClientResponse<AuthGerarResponse>> PostAsync(string consumerKey, string consumerSecret, string code)
        {
            if(consumerKey == null)
            {
                throw new ArgumentNullException("consumerKey");
            }
            if (consumerSecret == null)
            {
                throw new ArgumentNullException("consumerSecret");
            }
            if (code == null)
            {
                throw new ArgumentNullException("code");
            }
            AutGerarRequest request = new AutGerarRequest() { ConsumerKey = consumerKey, ConsumerSecret = consumerSecret, Code = code };
            return await PostAsync<AuthGerarResponse>(ServicePath(), request).ConfigureAwait(false);
        }
    }
}
