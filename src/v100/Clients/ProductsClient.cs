/*
 * Targets the products endpoint, mapping stock changes, product creation and updates, and variant
 * creation and updates onto BaseClient's post and put methods with typed response models. Paths
 * come from ServicePath, so id 5 addresses products/5 and a variants call with id 7 addresses
 * products/variants/7.
 */
namespace Dalledex.TrayApiClient.v100.Clients
{
    public class ProductsClient : BaseClient
    {
        /// <summary>
        /// The BaseClient constructor removes this trailing slash, and ServiceEndpoint adds one
        /// back, so paths never get a doubled slash from it.
        /// </summary>
        public const string ENDPOINT_NAME = "products/";

        public ProductsClient(System.Uri baseAddress, string accessToken)
            : base(baseAddress, ENDPOINT_NAME, accessToken)
        {
        }

        public ProductsClient(System.Uri baseAddress)
            : base(baseAddress, ENDPOINT_NAME, null)
        {
        }

        /// <summary>
        /// The put body carries only the stock value; ServicePath($"{id}") gives "products//5",
        /// collapsed to "products/5", for id 5.
        /// </summary>
        public async System.Threading.Tasks.Task<ClientResponse<Models.Products.ProductsPutResponse>> ChangeStockAsync(int id, decimal stock)
        {
            var request = new Models.Products.ProductsPutRequest_Stock()
            {
                Stock = stock
            };

            return await this.PutAsync<Models.Products.ProductsPutResponse>(ServicePath($"{id}"), request).ConfigureAwait(false);
        }

        public async System.Threading.Tasks.Task<ClientResponse<Models.Products.ProductsPostResponse>> PostAsync(Models.Products.ProductsPostRequest request)
        {
            if (request == null)
                throw new System.ArgumentNullException(nameof(request));

            // ServicePath() with no argument posts to the endpoint root rather than to a product
            // path.
            return await this.PostAsync<Models.Products.ProductsPostResponse>(ServicePath(), request).ConfigureAwait(false);
        }

        public async System.Threading.Tasks.Task<ClientResponse<Models.Products.ProductsPostResponse>> PostAsync(string json)
        {
            if (json == null)
                throw new System.ArgumentNullException(nameof(json));

            return await this.PostAsync<Models.Products.ProductsPostResponse>(ServicePath(), json).ConfigureAwait(false);
        }

        public async System.Threading.Tasks.Task<ClientResponse<Models.Products.ProductsPutResponse>> PutAsync(int id, Models.Products.ProductsPutRequest request)
        {
            if (request == null)
                throw new System.ArgumentNullException(nameof(request));

            // The id is turned into a string, so the string overload of ServicePath builds
            // products/{id}.
            return await this.PutAsync<Models.Products.ProductsPutResponse>(ServicePath($"{id}"), request).ConfigureAwait(false);
        }

        public async System.Threading.Tasks.Task<ClientResponse<Models.Products.ProductsPutResponse>> PutAsync(int id, string json)
        {
            if (json == null)
                throw new System.ArgumentNullException(nameof(json));

            return await this.PutAsync<Models.Products.ProductsPutResponse>(ServicePath($"{id}"), json).ConfigureAwait(false);
        }

        public async System.Threading.Tasks.Task<ClientResponse<Models.Products.ProductsVariantsPostResponse>> PostVariantsAsync(Models.Products.ProductsVariantsPostRequest request)
        {
            if (request == null)
                throw new System.ArgumentNullException(nameof(request));

            // Variants are posted under products/variants, not under a single product's path.
            return await this.PostAsync<Models.Products.ProductsVariantsPostResponse>(ServicePath("variants"), request).ConfigureAwait(false);
        }

        public async System.Threading.Tasks.Task<ClientResponse<Models.Products.ProductsVariantsPutResponse>> PutVariantsAsync(int id, Models.Products.ProductsVariantsPutRequest request)
        {
            if (request == null)
                throw new System.ArgumentNullException(nameof(request));

            // The id is placed after variants/, so id 7 gives products/variants/7.
            return await this.PutAsync<Models.Products.ProductsVariantsPutResponse>(ServicePath($"variants/{id}"), request).ConfigureAwait(false);
        }
    }
}
