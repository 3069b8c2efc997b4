using Newtonsoft.Json;

namespace Dalledex.TrayApiClient.v100.Models.Orders
{
    /// <summary>
    /// Complete data of one order, which the API wraps under "Order".
    /// </summary>
    public class OrdersDadosCompletoGetResponse
    {
        [JsonProperty("Order")]
        public _Order Order { get; set; }
    }
}
