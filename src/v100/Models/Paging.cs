using System;
using Newtonsoft.Json;
namespace Dalledex.TrayApiClient.v100.Models
{
    /// <summary>
    /// Entidade para tratar paginação
    /// </summary>
    public class Paging
    {
        /// <summary>
        /// Total item
        /// </summary>
        [JsonProperty("total")]
        public Int32 Total { get; set; }
        /// <summary>
        /// Página Atual
        /// </summary>
        [JsonProperty("page")]
        public Int32 Page { get; set; }
        /// <summary>
        /// Offset of the first item in the page, as returned by the API.
        /// </summary>
        [JsonProperty("offset")]
        public Int32 Offset { get; set; }
        /// <summary>
        /// Limite de itens por página
        /// </summary>
        [JsonProperty("limit")]
        public Int32 Limit { get; set; }
        /// <summary>
        /// Máximo de itens por página
        /// </summary>
        [JsonProperty("maxLimit")]
        public Int32 MaxLimit { get; set; }
    }
}
