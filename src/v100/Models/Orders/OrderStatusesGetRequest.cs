/*
 * Builds the URL query string for an order-statuses GET request. The outer request passes all
 * query building to its `Filters` object. The validating setters on `Filters` return the same
 * instance, so calls can be chained. `GetQuery` writes each parameter with a leading ampersand and
 * then strips the first one, and `show_backoffice` is written on every call.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace Dalledex.TrayApiClient.v100.Models.Orders
{
    public class OrderStatusesGetRequest : IUriQuery
    {
        public string GetQuery()
        {
            // `Filters` is a public field that is not readonly, so replacing it swaps every
            // setting at once, and setting it to null makes this call throw.
            return Filters.GetQuery();
        }

        public RequestFilters Filters = new RequestFilters();

        public class RequestFilters : IUriQuery
        {
            public int Id { get; set; }
            /// <summary>
            /// Defaults to true, so `show_backoffice=1` is sent unless a caller clears it.
            /// </summary>
            public bool ShowBackOffice { get; set; } = true;

            public int ShowBackOfficeValue
            {
                get
                {
                    // `Convert.ToInt32` turns true into 1 and false into 0, which is the form the
                    // query string uses.
                    return Convert.ToInt32(ShowBackOffice);
                }
            }

            public int Limit { get; private set; }
            public int Page { get; private set; }
            public string Sort { get; private set; }

            /// <summary>
            /// A negative limit throws, but zero is accepted and means the limit is left out of the
            /// query, because `GetQuery` only writes values above zero. `Page` is left unchanged.
            /// </summary>
            public RequestFilters SetLimit(int limit)
            {
                if (limit < 0)
                {
                    throw new ArgumentOutOfRangeException("limit");
                }

                this.Limit = limit;
                return this;
            }

            /// <summary>
            /// The limit is checked before the page, so if both are negative the error names
            /// `limit`. A page of zero is stored but never sent.
            /// </summary>
            public RequestFilters SetLimit(int limit, int page)
            {
                if (limit < 0)
                {
                    throw new ArgumentOutOfRangeException("limit");
                }
                if (page < 0)
                {
                    throw new ArgumentOutOfRangeException("page");
                }

                this.Limit = limit;
                this.Page = page;
                return this;
            }

            /// <summary>
            /// A null or empty field, or `_None`, clears any sort set earlier instead of keeping
            /// it. For example, `("id", Desc)` stores `"id_desc"`.
            /// </summary>
            public RequestFilters SetSort(string field, RequestFilters.SortModes sortMode)
            {
                if (string.IsNullOrEmpty(field))
                {
                    this.Sort = null;
                    return this;
                }

                if (sortMode == SortModes._None)
                {
                    this.Sort = null;
                    return this;
                }

                // A `SortModes` value cast from a number that is not in the dictionary throws
                // `KeyNotFoundException` here.
                this.Sort = field + "_" + sortModesTokens[sortMode];
                return this;
            }

            Dictionary<SortModes, string> sortModesTokens = new Dictionary<SortModes, string>
            {
                { SortModes.Asc, "asc" },
                { SortModes.Desc, "desc" },
            };

            public enum SortModes : int
            {
                _None = 0,
                Asc = 1,
                Desc = 2,
            }

            /// <summary>
            /// Example: with the default `Id` of 0, the default flag, `SetLimit(50, 2)` and no
            /// sort, this returns `"show_backoffice=1&amp;limit=50&amp;page=2"`.
            /// </summary>
            public string GetQuery()
            {
                StringBuilder sb = new StringBuilder();

                // An `Id` of zero or less is left out.
                if (this.Id > 0)
                {
                    sb.Append("&id=" + Uri.EscapeDataString(this.Id.ToString()));
                }
                sb.Append(string.Format("&show_backoffice={0}", this.ShowBackOfficeValue));

                if (this.Limit > 0)
                {
                    sb.Append("&limit=" + Uri.EscapeDataString(this.Limit.ToString()));
                }

                if (this.Page > 0)
                {
                    sb.Append("&page=" + Uri.EscapeDataString(this.Page.ToString()));
                }

                if (!string.IsNullOrEmpty(this.Sort))
                {
                    sb.Append("&sort=" + Uri.EscapeDataString(this.Sort));
                }

                // Removes the leading ampersand of whichever parameter was written first. Because
                // `show_backoffice` is always written, the result is never empty.
                return sb.ToString().TrimStart('&');
            }
        }
    }
}
