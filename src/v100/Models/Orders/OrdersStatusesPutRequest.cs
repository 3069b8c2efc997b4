/*
 * Builds the JSON body that updates an order status, with the status nested inside an
 * `order_status` object.
 */
using Newtonsoft.Json;
using System.Net.Http;

namespace Dalledex.TrayApiClient.v100.Models.Orders
{
    public class OrdersStatusesPutRequest : IJsonBody
    {
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        /// <summary>
        /// Serialized as its number, 0 or 1.
        /// </summary>
        [JsonProperty(PropertyName = "default")]
        public StatusesTypes StatusType { get; set; }


        public string GetBody()
        {
            // No settings are passed, so a null `Status` is sent as `"status":null`.
            return JsonConvert.SerializeObject(new {order_status = this});
        }

        public enum StatusesTypes : int
        {
            Padrao = 0,
            Adicional = 1
        }
    }
}
