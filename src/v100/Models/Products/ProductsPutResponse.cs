using Newtonsoft.Json;

namespace Dalledex.TrayApiClient.v100.Models.Products
{
    /// <summary>
    /// Answer to a product change: the API's code and message, and the product's id.
    /// </summary>
    public class ProductsPutResponse
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }
    }
}
