/*
 * Builds relative endpoint paths from a service name and sends JSON or form requests through one
 * HttpClient whose base address and JSON Accept header are set in the constructor. Most request
 * methods turn their body or query into text, raise DataSerialized with that text, set the
 * process-wide TLS protocol, append the optional access token to the query string, send, and hand
 * the HttpResponseMessage to ClientResponse<T>.Create for the result. Overloads without a protocol
 * argument forward to the full version with TLS 1.0, 1.1 and 1.2 enabled. Subclasses supply the
 * endpoint name and call ServicePath to form the path for each call.
 */
namespace Dalledex.TrayApiClient.v100.Clients
{
    public class BaseClient
    {
        private const string API_VERSION_NAME = "";

        /// <summary>
        /// One HttpClient per instance; every request method resolves its relative path against the
        /// BaseAddress set in the constructor.
        /// </summary>
        private System.Net.Http.HttpClient _client = new System.Net.Http.HttpClient();

        public delegate void DataSerializedEventHandler(object sender, DataSerializedEventArgs e);

        /// <summary>
        /// Raised with the serialized query or body just before the request is sent, so a listener
        /// can keep the exact text that went out.
        /// </summary>
        public event System.EventHandler<DataSerializedEventArgs> DataSerialized;

        protected virtual void OnDataSerialized(DataSerializedEventArgs e)
        {
            DataSerialized?.Invoke(this, e);
        }

        /// <summary>
        /// Optional; when null or empty, AppendAccessToken leaves the query unchanged.
        /// </summary>
        private string accessToken;

        public System.Net.Http.HttpClient Client
        {
            get
            {
                return _client;
            }
        }

        public string ServiceEndpointName { get; private set; }

        /// <summary>
        /// Adds the access_token pair to a query string; with no token the query comes back as is,
        /// with null turned into an empty string.
        /// </summary>
        private string AppendAccessToken(string queryString)
        {
            if (string.IsNullOrEmpty(accessToken))
                return queryString ?? string.Empty;

            // With token T: null gives access_token=T, an empty query gives &access_token=T
            // trimmed to access_token=T, and a=1 gives a=1&access_token=T.
            return (queryString == null) ? $"access_token={accessToken}" : $"{queryString}&access_token={accessToken}".TrimStart('&').Trim();
        }

        public BaseClient(System.Uri baseAddress, string serviceEndpointName, string accessToken)
        {
            if (serviceEndpointName == null)
                throw new System.ArgumentNullException(nameof(serviceEndpointName));

            // Trailing slashes and backslashes are stripped so ServiceEndpoint can add its own
            // single slash; "products/" becomes "products".
            this.ServiceEndpointName = serviceEndpointName.TrimEnd('/').TrimEnd('\\').Trim();
            // A null base address throws ArgumentNullException here, after ServiceEndpointName has
            // already been set.
            this._client.BaseAddress = baseAddress ?? throw new System.ArgumentNullException(nameof(baseAddress));
            // Clears any default Accept values so that application/json alone is requested on
            // every call.
            this._client.DefaultRequestHeaders.Accept.Clear();
            this._client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            this.accessToken = accessToken;
        }

        public BaseClient(System.Uri baseAddress, string serviceEndpointName)
            : this(baseAddress, serviceEndpointName, null)
        {
        }

        public string ServiceEndpoint
        {
            get
            {
                // Wraps the name in slashes and trims any leading ones, so the result has no
                // leading slash and ends in one, e.g. "products/" for the name "products".
                return $"{API_VERSION_NAME}/{ServiceEndpointName.Trim()}/".TrimStart('/');
            }
        }

        /// <summary>
        /// Path of the endpoint root itself, used when posting to the collection.
        /// </summary>
        public string ServicePath()
        {
            return ServiceEndpoint;
        }

        public string ServicePath(string path)
        {
            if (path == null)
                throw new System.ArgumentNullException(nameof(path));

            // ServiceEndpoint already ends in '/', so the join adds a second one that Replace
            // collapses: "variants" gives "products//variants" and then "products/variants".
            // Leading slashes or backslashes on path are trimmed first.
            return ($"{ServiceEndpoint}/{path.TrimStart('/').TrimStart('\\')}").Replace("//", "/");
        }

        /// <summary>
        /// ServiceEndpoint already ends in a slash, so id 5 gives "products/5".
        /// </summary>
        public string ServicePath(int id)
        {
            return $"{ServiceEndpoint}{id}";
        }

        /// <summary>
        /// A null query sends only the token, if any; the URI always contains '?', even when
        /// nothing follows it.
        /// </summary>
        public async System.Threading.Tasks.Task<ClientResponse<T>> GetAsync<T>(string servicePath, IUriQuery query, System.Net.SecurityProtocolType securityProtocol)
        {
            var _query = (query != null) ? query.GetQuery() : string.Empty;
            OnDataSerialized(new DataSerializedEventArgs(_query));

            // ServicePointManager.SecurityProtocol is process-wide, so this value also applies to
            // other connections opened afterwards.
            System.Net.ServicePointManager.SecurityProtocol = securityProtocol;

            string uri = $"{servicePath}?{AppendAccessToken(_query)}";

            var response = await this.Client.GetAsync(uri).ConfigureAwait(false);
            return await ClientResponse<T>.Create(response).ConfigureAwait(false);
        }

        public async System.Threading.Tasks.Task<ClientResponse<T>> GetAsync<T>(string servicePath, IUriQuery query)
        {
            return await GetAsync<T>(servicePath, query, System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12).ConfigureAwait(false);
        }

        public async System.Threading.Tasks.Task<ClientResponse<T>> GetAsync<T>(string servicePath, System.Net.SecurityProtocolType securityProtocol)
        {
            // Sends servicePath as given, with no query string or token added and no
            // DataSerialized event.
            var response = await this.Client.GetAsync(servicePath).ConfigureAwait(false);
            return await ClientResponse<T>.Create(response).ConfigureAwait(false);
        }

        public async System.Threading.Tasks.Task<ClientResponse<T>> GetAsync<T>(string servicePath)
        {
            return await GetAsync<T>(servicePath, System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12).ConfigureAwait(false);
        }

        public async System.Threading.Tasks.Task<ClientResponse<T>> PostAsync<T>(string servicePath, IFormBody body, System.Net.SecurityProtocolType securityProtocol)
        {
            // Form pairs from GetBody are URL-encoded; that encoded text is what DataSerialized
            // reports.
            var content = new System.Net.Http.FormUrlEncodedContent(body.GetBody());
            OnDataSerialized(new DataSerializedEventArgs(content.ReadAsStringAsync().Result));

            System.Net.ServicePointManager.SecurityProtocol = securityProtocol;

            // Posts and puts carry the token only in the query string: AppendAccessToken(null)
            // gives access_token=T, or an empty string when there is no token.
            string uri = $"{servicePath}?{AppendAccessToken(null)}";

            var response = await this.Client.PostAsync(uri, content).ConfigureAwait(false);
            return await ClientResponse<T>.Create(response).ConfigureAwait(false);
        }

        public async System.Threading.Tasks.Task<ClientResponse<T>> PostAsync<T>(string servicePath, IFormBody body)
        {
            return await PostAsync<T>(servicePath, body, System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12).ConfigureAwait(false);
        }

        public async System.Threading.Tasks.Task<ClientResponse<T>> PostAsync<T>(string servicePath, IJsonBody body, System.Net.SecurityProtocolType securityProtocol)
        {
            // Sent as UTF-8 with content type application/json; subscribers receive the same text
            // back from the content.
            var content = new System.Net.Http.StringContent(body.GetBody(), System.Text.Encoding.UTF8, "application/json");
            OnDataSerialized(new DataSerializedEventArgs(content.ReadAsStringAsync().Result));

            System.Net.ServicePointManager.SecurityProtocol = securityProtocol;

            string uri = $"{servicePath}?{AppendAccessToken(null)}";

            var response = await this.Client.PostAsync(uri, content).ConfigureAwait(false);
            return await ClientResponse<T>.Create(response).ConfigureAwait(false);
        }

        public async System.Threading.Tasks.Task<ClientResponse<T>> PostAsync<T>(string servicePath, string json, System.Net.SecurityProtocolType securityProtocol)
        {
            // A null json throws before anything is reported or sent.
            if (json == null)
                throw new System.ArgumentNullException(nameof(json));

            var content = new System.Net.Http.StringContent(json, System.Text.Encoding.UTF8, "application/json");
            OnDataSerialized(new DataSerializedEventArgs(content.ReadAsStringAsync().Result));

            System.Net.ServicePointManager.SecurityProtocol = securityProtocol;

            string uri = $"{servicePath}?{AppendAccessToken(null)}";

            var response = await this.Client.PostAsync(uri, content).ConfigureAwait(false);
            return await ClientResponse<T>.Create(response).ConfigureAwait(false);
        }

        public async System.Threading.Tasks.Task<ClientResponse<T>> PostAsync<T>(string servicePath, IJsonBody body)
        {
            return await PostAsync<T>(servicePath, body, System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12).ConfigureAwait(false);
        }

        public async System.Threading.Tasks.Task<ClientResponse<T>> PostAsync<T>(string servicePath, string json)
        {
            return await PostAsync<T>(servicePath, json, System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12).ConfigureAwait(false);
        }

        public async System.Threading.Tasks.Task<ClientResponse<T>> PutAsync<T>(string servicePath, IJsonBody body, System.Net.SecurityProtocolType securityProtocol)
        {
            // Same flow as the JSON post, but sent with PUT.
            var content = new System.Net.Http.StringContent(body.GetBody(), System.Text.Encoding.UTF8, "application/json");
            OnDataSerialized(new DataSerializedEventArgs(content.ReadAsStringAsync().Result));

            System.Net.ServicePointManager.SecurityProtocol = securityProtocol;

            string uri = $"{servicePath}?{AppendAccessToken(null)}";

            var response = await this.Client.PutAsync(uri, content).ConfigureAwait(false);
            return await ClientResponse<T>.Create(response).ConfigureAwait(false);
        }

        public async System.Threading.Tasks.Task<ClientResponse<T>> PutAsync<T>(string servicePath, string json, System.Net.SecurityProtocolType securityProtocol)
        {
            if (json == null)
                throw new System.ArgumentNullException(nameof(json));

            var content = new System.Net.Http.StringContent(json, System.Text.Encoding.UTF8, "application/json");
            OnDataSerialized(new DataSerializedEventArgs(content.ReadAsStringAsync().Result));

            System.Net.ServicePointManager.SecurityProtocol = securityProtocol;

            string uri = $"{servicePath}?{AppendAccessToken(null)}";

            var response = await this.Client.PutAsync(uri, content).ConfigureAwait(false);
            return await ClientResponse<T>.Create(response).ConfigureAwait(false);
        }

        public async System.Threading.Tasks.Task<ClientResponse<T>> PutAsync<T>(string servicePath, IJsonBody body)
        {
            return await PutAsync<T>(servicePath, body, System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12).ConfigureAwait(false);
        }

        public async System.Threading.Tasks.Task<ClientResponse<T>> PutAsync<T>(string servicePath, string json)
        {
            return await PutAsync<T>(servicePath, json, System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12).ConfigureAwait(false);
        }

        /// <summary>
        /// Carries the serialized query or body text handed to DataSerialized subscribers.
        /// </summary>
        public class DataSerializedEventArgs : System.EventArgs
        {
            public string Data { get; private set; }

            public DataSerializedEventArgs(string data)
            {
                this.Data = data;
            }
        }
    }
}
