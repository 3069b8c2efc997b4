using Newtonsoft.Json;

namespace Dalledex.TrayApiClient.v100.Models.Orders
{
    /// <summary>
    /// Answer to an order change: the API's code and message, and the order's id.
    /// </summary>
    public class OrdersPutResponse
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }
    }
}
