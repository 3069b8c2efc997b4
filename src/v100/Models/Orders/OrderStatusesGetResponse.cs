/*
 * Holds a deserialized list of order statuses plus paging data. Each list entry wraps a single
 * status, and the helpers count the entries and unwrap one by position.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Dalledex.TrayApiClient.v100.Models.Orders
{
    public class OrderStatusesGetResponse
    {
        [JsonProperty("paging")]
        public Paging Paging { get; set; }
        public List<_OrderStatuses> OrderStatuses { get; set; } = new List<_OrderStatuses>();

        public int TotalStatusesInPage
        {
            get
            {
                return this.OrderStatuses.Count;
            }
        }

        public _OrderStatus GetStatusByIndex(int index)
        {
            // An index outside the list throws `ArgumentOutOfRangeException`, and an entry whose
            // `OrderStatus` is null returns null.
            return this.OrderStatuses[index].OrderStatus;
        }
    }

    public class _OrderStatuses
    {
        public _OrderStatus OrderStatus { get; set; }
    }

    public class _OrderStatus
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        /// <summary>
        /// A 0/1 integer, matching the `show_backoffice` value sent in the request.
        /// </summary>
        [JsonProperty("show_backoffice")]
        public int ShowBackOffice { get; set; }
    }
}
