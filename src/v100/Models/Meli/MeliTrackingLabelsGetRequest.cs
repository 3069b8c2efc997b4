/*
 * Builds the tracking-label query from a label format and a list of order identifiers. The format
 * is pdf by default, or zpl2 after UseTypeZpl2.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Dalledex.TrayApiClient.v100.Models.Meli
{
    public class MeliTrackingLabelsGetRequest : IUriQuery
    {
        public List<string> Orders { get; set; } = new List<string>();

        public void UseTypeZpl2()
        {
            this.Type = "zpl2";
        }

        public void UseTypePdf()
        {
            this.Type = "pdf";
        }

        public string Type { get; set; } = "pdf";

        /// <summary>
        /// The type comes first, then the orders joined by commas; the leading '&amp;' and trailing
        /// ',' are trimmed. Type pdf with orders 11 and 22 gives "type=pdf&amp;orders=11,22", and
        /// an empty list gives "type=pdf".
        /// </summary>
        public string GetQuery()
        {
            StringBuilder query = new StringBuilder();

            query.Append("&type=" + this.Type);

            if (this.Orders.Count > 0)
            {
                query.Append("&orders=");
                foreach (var order in Orders)
                {
                    query.Append(order);
                    query.Append(",");
                }
            }

            return query.ToString().TrimStart('&').TrimEnd(',');
        }
    }
}
