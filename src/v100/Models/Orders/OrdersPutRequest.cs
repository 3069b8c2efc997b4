/*
 * Builds a partial-update body for an order. Every member is nullable, and `GetBody` ignores
 * nulls, so only the properties a caller assigns end up in the JSON.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;

namespace Dalledex.TrayApiClient.v100.Models.Orders
{
    public class OrdersPutRequest : IJsonBody
    {
        [JsonProperty("status_id")]
        public int? StatusId { get; set; }

        [JsonProperty("taxes")]
        public decimal? Taxes { get; set; }

        [JsonProperty("shipment")]
        public decimal? Shipment { get; set; }

        [JsonProperty("shipment_value")]
        public decimal? ShipmentValue { get; set; }

        [JsonProperty("discount")]
        public decimal? Discount { get; set; }

        [JsonProperty("sending_code")]
        public string SendingCode { get; set; }

        /// <summary>
        /// Json.NET writes this as an ISO 8601 date and time, unlike the date-only string in the
        /// invoice body.
        /// </summary>
        [JsonProperty("sending_date")]
        public DateTime? SendingDate { get; set; }

        [JsonProperty("store_note")]
        public string StoreNote { get; set; }

        [JsonProperty("customer_note")]
        public string CustomerNote { get; set; }

        [JsonProperty("partner_id")]
        public int? PartnerId { get; set; }

        /// <summary>
        /// Because nulls are dropped, a property cannot be explicitly cleared by setting it to
        /// null. An empty string is still sent.
        /// </summary>
        public string GetBody()
        {
            return JsonConvert.SerializeObject(this, Formatting.None, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            });
        }
    }
}
