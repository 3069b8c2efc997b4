using Newtonsoft.Json;
using System;
using System.Collections.Generic;
namespace Dalledex.TrayApiClient.v100.Models.Products
{
    /// <summary>
    /// Modelo de Dados postado para Tray Api. Produto para Alteração
    /// </summary>
    public class ProductsVariantsPostRequest : IJsonBody
    {
        /// <summary>
        /// ID do produto criado na ação anterior.
        /// </summary>
        [JsonProperty("product_id")]
        public Int64 ProductId { get; set; }

        /// <summary>
        /// Código de barras padrão a ser inserido ex EAN e UPC.
        /// </summary>
        [JsonProperty("ean")]
        public string Ean { get; set; }
        /// <summary>
        /// Itens SKUs para alteração
        /// </summary>
        public class _Sku
        {
            /// <summary>
            /// Informe o tipo da variação existente no produto, ex Cor, Tamanho.
            /// </summary>
            [JsonProperty("type")]
            public string Type { get; set; }
            /// <summary>
            /// Informe o valor da variação, ex Laranja, 2.
            /// </summary>
            [JsonProperty("value")]
            public string Value { get; set; }
        }
        /// <summary>
        /// Itens SKUs para alteração
        /// </summary>
        [JsonProperty("sku")]
        public List<_Sku> Sku { get; set; } = new List<_Sku>();
        /// <summary>
        /// Ordem de exibição da variação na vitrine, ex Cor amarela possui Order 1, e Cor Laranja Order 2.
        /// </summary>
        [JsonProperty("order")]
        public int Order { get; set; }
        /// <summary>
        /// Preço de venda. Exemplo: 104.20 
        /// </summary>
        [JsonProperty("price")]
        public decimal Price { get; set; }
        /// <summary>
        /// Custo do produto. Exemplo: 104.20 
        /// </summary>
        [JsonProperty("cost_price")]
        public decimal CostPrice { get; set; }
        /// <summary>
        /// Quantidade de estoque da variação do produto.
        /// </summary>
        [JsonProperty("stock")]
        public decimal Stock { get; set; }
        /// <summary>
        /// Estoque mínimo para disponibilidade do produto
        /// </summary>
        [JsonProperty("minimum_stock")]
        public decimal MinimumStock { get; set; }
        /// <summary>
        /// Referência
        /// </summary>
        [JsonProperty("reference")]
        public string Reference { get; set; }
        /// <summary>
        /// Itens inclusos.
        /// </summary>
        [JsonProperty("included_items")]
        public string IncludedItems { get; set; }
        /// <summary>
        /// Peso em kg
        /// </summary>
        [JsonProperty("weight")]
        public decimal Weight { get; set; }
        /// <summary>
        /// Comprimento em cm
        /// </summary>
        [JsonProperty("length")]
        public decimal Length { get; set; }
        /// <summary>
        /// 	Largura em cm
        /// </summary>
        [JsonProperty("width")]
        public decimal Width { get; set; }
        /// <summary>
        /// Altura em cm
        /// </summary>
        [JsonProperty("height")]
        public decimal Height { get; set; }
        /// <summary>
        /// Data de início da promoção. Formato YYYY-MM-DD (valor aceito caso enviado em branco 0000-00-00)
        /// </summary>
        [JsonProperty("start_promotion")]
        [JsonConverter(typeof(NullDateTimeConverter), "yyyy-MM-dd")]
        public DateTime StartPromotion { get; set; }
        /// <summary>
        /// Data de fim da promoção. Formato YYYY-MM-DD (valor aceito caso enviado em branco 0000-00-00)
        /// </summary>
        [JsonProperty("end_promotion")]
        [JsonConverter(typeof(NullDateTimeConverter), "yyyy-MM-dd")]
        public DateTime EndPromotion { get; set; }
        /// <summary>
        /// Preço promocional.
        /// </summary>
        [JsonProperty("promotional_price")]
        public decimal PromotionalPrice { get; set; }
        /// <summary>
        /// Caminho imagem 01
        /// </summary>
        [JsonProperty("picture_source_1")]
        public string PictureSource1 { get; set; }
        /// <summary>
        /// Caminho imagem 02
        /// </summary>
        [JsonProperty("picture_source_2")]
        public string PictureSource2 { get; set; }
        /// <summary>
        /// Caminho imagem 03
        /// </summary>
        [JsonProperty("picture_source_3")]
        public string PictureSource3 { get; set; }
        /// <summary>
        /// Caminho imagem 04
        /// </summary>
        [JsonProperty("picture_source_4")]
        public string PictureSource4 { get; set; }
        /// <summary>
        /// Caminho imagem 05
        /// </summary>
        [JsonProperty("picture_source_5")]
        public string PictureSource5 { get; set; }
        /// <summary>
        /// Caminho imagem 06
        /// </summary>
        [JsonProperty("picture_source_6")]
        public string PictureSource6 { get; set; }
        /// <summary>
        /// Quantidade de venda
        /// </summary>
        [JsonProperty("quantity_sold")]
        public decimal QuantitySold { get; set; }

        /// <summary>
        /// Gera o corpo do JSON
        /// </summary>
        public string GetBody()
        {
            // Only null strings are left out. Price, ProductId and all other numbers are always
            // sent, as 0 if unset.
            var options = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            };
            return JsonConvert.SerializeObject(this, options);
        }
    }
}
