/*
 * Builds the JSON body for posting an order's invoice. The issue date is held as a `DateTime` but
 * sent as a `yyyy-MM-dd` string. Product CFOP entries build up through `AddProductCfop`, and
 * `GetBody` serializes everything while dropping null members.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Dalledex.TrayApiClient.v100.Models.Orders
{
    /// <summary>
    /// Registers the class under the given COM ProgID.
    /// </summary>
    [System.Runtime.InteropServices.ProgId("EvroTor.OrdersInvoicesPostRequest")]
    public class OrdersInvoicesPostRequest : IJsonBody
    {
        /// <summary>
        /// Excluded from the JSON so that only the formatted string below is sent.
        /// </summary>
        [JsonIgnore]
        public DateTime IssueDate { get; set; }

        /// <summary>
        /// Get-only, so it is written during serialization and never read back.
        /// </summary>
        [JsonProperty(PropertyName = "issue_date")]
        public string IssueDateStr
        {
            get
            {
                return IssueDate.ToString("yyyy-MM-dd");
            }
        }

        [JsonProperty(PropertyName = "number")]
        public string Number { get; set; }

        [JsonProperty(PropertyName = "serie")]
        public string Serie { get; set; }

        [JsonProperty(PropertyName = "value")]
        public decimal Value { get; set; }

        [JsonProperty(PropertyName = "key")]
        public string Key { get; set; }

        [JsonProperty(PropertyName = "link")]
        public string Link { get; set; }

        [JsonProperty(PropertyName = "xml_danfe")]
        public string XmlDanfe { get; set; }

        /// <summary>
        /// This key is `ProductCfop`, not snake_case like the others. The list starts empty, so
        /// `AddProductCfop` works at once and an empty list is sent as `[]`.
        /// </summary>
        [JsonProperty(PropertyName = "ProductCfop")]
        public List<_ProductCfop> ProductCfop { get; set; } = new List<_ProductCfop>();

        /// <summary>
        /// Entries are appended without checking for duplicates.
        /// </summary>
        public void AddProductCfop(int productId, int variationId, string cfop)
        {
            this.ProductCfop.Add(
                new _ProductCfop()
                {
                    ProductId = productId,
                    VariationId = variationId,
                    Cfop = cfop,
                });
        }

        /// <summary>
        /// Null strings are dropped, but `Value` and the integer ids are value types and are always
        /// written, even when they are zero.
        /// </summary>
        public string GetBody()
        {
            return JsonConvert.SerializeObject(this, Formatting.None, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
            });
        }

        public class _ProductCfop
        {
            [JsonProperty(PropertyName = "product_id")]
            public int ProductId { get; set; }

            [JsonProperty(PropertyName = "variation_id")]
            public int VariationId { get; set; }

            [JsonProperty(PropertyName = "cfop")]
            public string Cfop { get; set; }
        }
    }
}
