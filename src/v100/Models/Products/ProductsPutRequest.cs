using Newtonsoft.Json;
using System;
using System.Collections.Generic;
namespace Dalledex.TrayApiClient.v100.Models.Products
{
    /// <summary>
    /// Body for updating a product. Null strings and the null Price are left out of the JSON.
    /// Non-nullable numbers and bools are always sent, so an unset one goes out as 0 or false.
    /// </summary>
    public class ProductsPutRequest : IJsonBody
    {

        /// <summary>
        /// EAN: Código de Barras.
        /// </summary>
        [JsonProperty("ean")]
        public string Ean { get; set; }
        /// <summary>
        /// Nome do produto.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// Código NCM da mercadoria.
        /// </summary>
        [JsonProperty("ncm")]
        public string Ncm { get; set; }
        /// <summary>
        /// Descrição do produto.
        /// </summary>
        [JsonProperty("description")]
        public string Description { get; set; }
        /// <summary>
        /// Resumo curto da descrição do produto, tamanho máximo de 255 caracteres, serve para o título SEO para buscadores.
        /// </summary>
        [JsonProperty("description_small")]
        public string DescriptionSmall { get; set; }
        /// <summary>
        /// Preço de venda.
        /// </summary>
        [JsonProperty("price", DefaultValueHandling = DefaultValueHandling.Include)]
        public decimal? Price { get; set; }
        /// <summary>
        /// Preço de custo.
        /// </summary>
        [JsonProperty("cost_price", DefaultValueHandling = DefaultValueHandling.Include)]
        public decimal CostPrice { get; set; }
        /// <summary>
        /// Preço promocional.
        /// </summary>
        [JsonProperty("promotional_price", DefaultValueHandling = DefaultValueHandling.Include)]
        public decimal PromotionalPrice { get; set; }
        /// <summary>
        /// Data de inicío de vigência da promoção (Formatado: Y-m-d).
        /// </summary>
        [JsonProperty("start_promotion", DefaultValueHandling = DefaultValueHandling.Include)]
        [JsonConverter(typeof(NullDateTimeConverter), "yyyy-MM-dd")]
        public DateTime StartPromotion { get; set; }
        /// <summary>
        /// Data de término de vigência da promoção (Formatado: Y-m-d).
        /// </summary>
        [JsonProperty("end_promotion", DefaultValueHandling = DefaultValueHandling.Include)]
        [JsonConverter(typeof(NullDateTimeConverter), "yyyy-MM-dd")]
        public DateTime EndPromotion { get; set; }
        /// <summary>
        /// Marca.
        /// </summary>
        [JsonProperty("brand")]
        public string Brand { get; set; }
        /// <summary>
        /// Modelo do item.
        /// </summary>
        [JsonProperty("model")]
        public string Model { get; set; }
        /// <summary>
        /// Peso em KG.
        /// </summary>
        [JsonProperty("weight", DefaultValueHandling = DefaultValueHandling.Include)]
        public decimal Weight { get; set; }
        /// <summary>
        /// Comprimento do produto.
        /// </summary>
        [JsonProperty("length", DefaultValueHandling = DefaultValueHandling.Include)]
        public decimal Length { get; set; }
        /// <summary>
        /// Largura do produto.
        /// </summary>
        [JsonProperty("width", DefaultValueHandling = DefaultValueHandling.Include)]
        public decimal Width { get; set; }
        /// <summary>
        /// Altura do produto.
        /// </summary>
        [JsonProperty("height", DefaultValueHandling = DefaultValueHandling.Include)]
        public decimal Height { get; set; }
        /// <summary>
        /// Estoque.
        /// </summary>
        [JsonProperty("stock")]
        public decimal Stock { get; set; }
        /// <summary>
        /// ID da categoria principal do produto.
        /// </summary>
        [JsonProperty("category_id", DefaultValueHandling = DefaultValueHandling.Include)]
        public int CategoryId { get; set; }
        /// <summary>
        /// Indica se o produto está ativo.
        /// </summary>
        [JsonProperty("available")]
        public bool Available { get; set; }
        /// <summary>
        /// Indica se o produto está ativo.
        /// </summary>
        [JsonIgnore]
        public bool IsAvailable { get { return this.Available; } }
        /// <summary>
        /// Disponibilidade: Necessário definir os dias de disponibilidade na loja.
        /// </summary>
        [JsonProperty("availability")]
        public string Availability { get; set; }
        /// <summary>
        /// Garantia do produto.
        /// </summary>
        [JsonProperty("warranty")]
        public string Warranty { get; set; }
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
        /// IDs das categorias adicionais, quais serão vinculados ao produto.
        /// </summary>
        private List<Int32> _relatedCategories = new List<Int32>();
        /// <summary>
        /// IDs das categorias adicionais, separados por vírgula quais serão vinculados ao produto.
        /// </summary>
        [JsonProperty("related_categories")]
        public string RelatedCategories
        {
            // The getter never returns null, so "related_categories" is always in the body, as ""
            // when the list is empty.
            get { return String.Join(",", _relatedCategories.ToArray()); }
            set
            {
                // Null leaves the current list as it is. Any other value replaces the whole list.
                if (value == null)
                    return;
                _relatedCategories.Clear();
                value = value.Trim();
                // "3, 7" becomes [3, 7], and the getter returns "3,7". Empty entries are skipped,
                // so "" gives an empty list; a non-numeric entry makes int.Parse throw, and the
                // list is then left partly filled.
                var relateds = value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var related in relateds)
                {
                    _relatedCategories.Add(int.Parse(related.Trim()));
                }
            }
        }
        /// <summary>
        /// ID da categoria relacionada ao produto.
        /// </summary>
        /// <param name="relatedCategoryId"></param>
        public void AddRelatedCategory(int relatedCategoryId)
        {
            // Duplicates are not checked, so the same ID can appear twice.
            _relatedCategories.Add(relatedCategoryId);
        }
        /// <summary>
        /// Data do lançamento do produto, quando utilizado.
        /// </summary>
        [JsonProperty("release_date", DefaultValueHandling = DefaultValueHandling.Include)]
        [JsonConverter(typeof(NullDateTimeConverter), "yyyy-MM-dd")]
        public DateTime ReleaseDate { get; set; }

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
        /// Every metatag has type "keywords" and local 1. Only Content varies.
        /// </summary>
        public class _Metatag
        {
            [JsonProperty("type")]
            public string Type { get { return "keywords"; } }
            [JsonProperty("content")]
            public string Content { get; set; }
            [JsonProperty("local")]
            public int Local { get { return 1; } }
        }

        [JsonProperty("metatag")]
        public List<_Metatag> Metatag { get; set; } = new List<_Metatag>();
        public void AddMetatag(string keywordContent)
        {
            // Null is rejected here so that no metatag goes out without content.
            if (keywordContent == null) throw new ArgumentNullException(nameof(keywordContent));
            this.Metatag.Add(new _Metatag() { Content = keywordContent });
        }

        /// <summary>
        /// Gera o corpo do JSON
        /// </summary>
        public string GetBody()
        {
            // Only null values are left out. Default values such as 0 and false are still written.
            var options = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            };
            return JsonConvert.SerializeObject(this, options);
        }
    }
}
