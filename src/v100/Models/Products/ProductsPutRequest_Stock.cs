using Newtonsoft.Json;
namespace Dalledex.TrayApiClient.v100.Models.Products
{
    /// <summary>
    /// Modelo de Dados postado para Tray Api. Produto para Alteração
    /// </summary>
    public class ProductsPutRequest_Stock : IJsonBody
    {
        /// <summary>
        /// Estoque.
        /// </summary>
        [JsonProperty("stock")]
        public decimal Stock { get; set; }
        /// <summary>
        /// Gera o corpo do JSON
        /// </summary>
        public string GetBody()
        {
            // Stock is a non-null decimal, so "stock" is always in the body, and an unset value
            // sends 0.
            var options = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            };
            return JsonConvert.SerializeObject(this, options);
        }
    }
}
