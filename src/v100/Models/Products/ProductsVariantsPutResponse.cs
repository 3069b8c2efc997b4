using Newtonsoft.Json;

namespace Dalledex.TrayApiClient.v100.Models.Products
{
    /// <summary>
    /// Answer to a variant change: the API's code and message, and the variant's id.
    /// </summary>
    public class ProductsVariantsPutResponse
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }
    }
}
