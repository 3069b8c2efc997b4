/*
 * Models the order listing query. OrdersListagemGetRequest holds a RequestFilters and delegates
 * its query to it. RequestFilters mixes plain public properties with ones set only through chained
 * Set methods that validate or translate their input: SetLimit rejects negatives, SetSort builds a
 * field_direction token and SetPointSale maps an enum to a point-of-sale name. GetQuery then
 * writes each filter that holds a value as an escaped name=value pair, joined by '&'.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Dalledex.TrayApiClient.v100.Models.Orders
{
    public class OrdersListagemGetRequest : IUriQuery
    {
        public string GetQuery()
        {
            return Filters.GetQuery();
        }

        /// <summary>
        /// This is a public, mutable field created with the request. Callers can chain Set calls on
        /// request.Filters directly or replace the whole object, as OrdersClient.GetAsync(filters)
        /// does.
        /// </summary>
        public RequestFilters Filters = new RequestFilters();

        public class RequestFilters : IUriQuery
        {
            /// <summary>
            /// _None is the default and means no sort. Only Asc and Desc have tokens in
            /// sortModesTokens.
            /// </summary>
            public enum SortModes
            {
                _None = 0,
                Asc = 1,
                Desc = 2
            }
            Dictionary<SortModes, string> sortModesTokens = new Dictionary<SortModes, string>()
            {
                {SortModes.Asc, "asc" },
                {SortModes.Desc, "desc" }
            };
            public const string PointSaleMercadoLivre = "MERCADO LIVRE";
            public const string PointSaleAny = "";

            /// <summary>
            /// _None has no entry in supportedPointSalesNames and _Any maps to the empty string, so
            /// both leave point_sale out of the query.
            /// </summary>
            public enum SupportedPointSales
            {
                _None = 0,
                _Any = 1,
                MercadoLivre = 2
            };

            Dictionary<SupportedPointSales, string> supportedPointSalesNames = new Dictionary<SupportedPointSales, string>() { { SupportedPointSales.MercadoLivre, PointSaleMercadoLivre }, { SupportedPointSales._Any, PointSaleAny } };

            public int Id { get; set; }
            public string Status { get; set; }
            public string PartnerId { get; set; }
            /// <summary>
            /// Limit, Page, Sort, ModifiedStart, ModifiedEnd and PointSale have private setters, so
            /// they can be set only from inside RequestFilters.
            /// </summary>
            public int Limit { get; private set; }
            public int Page { get; private set; }
            public string Sort { get; private set; }
            public DateTime ModifiedStart { get; private set; }
            public DateTime ModifiedEnd { get; private set; }

            /// <summary>
            /// Sets only Limit and leaves Page unchanged. A value of 0 is accepted and means limit
            /// is left out of the query.
            /// </summary>
            public RequestFilters SetLimit(int limit)
            {
                if (limit < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(limit));
                }

                Limit = limit;

                return this;
            }

            /// <summary>
            /// Both values are checked before either is stored, so a negative page also leaves
            /// Limit unchanged.
            /// </summary>
            public RequestFilters SetLimit(int limit, int page)
            {
                if (limit < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(limit));
                }

                if (page < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(page));
                }

                Limit = limit;
                Page = page;

                return this;
            }

            /// <summary>
            /// An empty field or _None clears Sort; otherwise ("id", Desc) gives "id_desc". A
            /// SortModes value other than the three named ones has no token and throws
            /// KeyNotFoundException.
            /// </summary>
            public RequestFilters SetSort(string field, SortModes sortMode)
            {
                if (string.IsNullOrEmpty(field))
                {
                    Sort = null;
                    return this;
                }

                if (sortMode == SortModes._None)
                {
                    Sort = null;
                    return this;
                }

                Sort = field + "_" + this.sortModesTokens[sortMode];


                return this;
            }

            public string SessionId { get; set; }
            public string SendingCode { get; set; }
            public string Shipment { get; set; }
            public string PointSale { get; private set; }
            public string PaymentForm { get; set; }
            public string AccessCode { get; set; }
            public string ExternalCode { get; set; }

            /// <summary>
            /// MercadoLivre stores "MERCADO LIVRE", which GetQuery escapes to MERCADO%20LIVRE. _Any
            /// stores "" and _None stores null, and neither is written to the query.
            /// </summary>
            public RequestFilters SetPointSale(SupportedPointSales supportedPointSale)
            {
                if (!supportedPointSalesNames.ContainsKey(supportedPointSale))
                {
                    PointSale = null;
                    return this;
                }

                PointSale = supportedPointSalesNames[supportedPointSale];
                return this;
            }

            /// <summary>
            /// Each filter is appended with a leading '&amp;' only when set: numbers above 0,
            /// non-empty strings, or a start date after DateTime.MinValue. The first '&amp;' is
            /// trimmed at the end. Status "ENVIADO", Limit 30 and Page 2 give
            /// "status=ENVIADO&amp;limit=30&amp;page=2", and an object with nothing set gives an
            /// empty string.
            /// </summary>
            public string GetQuery()
            {
                StringBuilder query = new StringBuilder();

                //Filtros
                if (this.Id > 0)
                {
                    query.Append("&id=" + Uri.EscapeDataString(this.Id.ToString()));
                }

                if (!string.IsNullOrEmpty(this.Status))
                {
                    query.Append("&status=" + Uri.EscapeDataString(this.Status));
                }

                if (!string.IsNullOrEmpty(this.PartnerId))
                {
                    query.Append("&partner_id=" + Uri.EscapeDataString(this.PartnerId));
                }

                //Parâmetros
                if (this.Limit > 0)
                {
                    query.Append("&limit=" + Uri.EscapeDataString(this.Limit.ToString()));
                }

                if (this.Page > 0)
                {
                    query.Append("&page=" + Uri.EscapeDataString(this.Page.ToString()));
                }

                if (!string.IsNullOrEmpty(this.Sort))
                {
                    query.Append("&sort=" + Uri.EscapeDataString(this.Sort));
                }

                // The end date is written only together with a start date, as "modified=start,end"
                // in yyyy-MM-dd form. An end date without a start date is dropped.
                if (this.ModifiedStart > DateTime.MinValue)
                {
                    query.Append(string.Format("&modified={0:yyyy-MM-dd}", this.ModifiedStart));
                    if (this.ModifiedEnd > DateTime.MinValue)
                    {
                        query.Append(string.Format(",{0:yyyy-MM-dd}", this.ModifiedEnd));
                    }
                }

                if (!string.IsNullOrEmpty(this.SessionId))
                {
                    query.Append("&session_id=" + Uri.EscapeDataString(this.SessionId));
                }

                if (!string.IsNullOrEmpty(this.SendingCode))
                {
                    query.Append("&sending_code=" + Uri.EscapeDataString(this.SendingCode));
                }

                if (!string.IsNullOrEmpty(this.Shipment))
                {
                    query.Append("&shipment=" + Uri.EscapeDataString(this.Shipment));
                }

                if (!string.IsNullOrEmpty(this.PointSale))
                {
                    query.Append("&point_sale=" + Uri.EscapeDataString(this.PointSale));
                }

                if (!string.IsNullOrEmpty(this.PaymentForm))
                {
                    query.Append("&payment_form=" + Uri.EscapeDataString(this.PaymentForm));
                }

                if (!string.IsNullOrEmpty(this.AccessCode))
                {
                    query.Append("&access_code=" + Uri.EscapeDataString(this.AccessCode));
                }

                if (!string.IsNullOrEmpty(this.ExternalCode))
                {
                    query.Append("&external_code=" + Uri.EscapeDataString(this.ExternalCode));
                }

                return query.ToString().TrimStart('&');
            }
        }

        /// <summary>
        /// The body is empty because the field initializer already creates Filters.
        /// </summary>
        public OrdersListagemGetRequest()
        {

        }
    }
}
