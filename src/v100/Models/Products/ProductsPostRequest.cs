using Newtonsoft.Json;
using System;
using System.Collections.Generic;
namespace Dalledex.TrayApiClient.v100.Models.Products
{
    /// <summary>
    /// Modelo de Dados postado para Tray Api. Produto para Inclusão
    /// </summary>
    public class ProductsPostRequest : IJsonBody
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
        [JsonProperty("price")]
        public decimal Price { get; set; }
        /// <summary>
        /// Preço de custo.
        /// </summary>
        [JsonProperty("cost_price")]
        public decimal CostPrice { get; set; }
        /// <summary>
        /// Preço promocional.
        /// </summary>
        [JsonProperty("promotional_price")]
        public decimal PromotionalPrice { get; set; }
        /// <summary>
        /// Data de inicío de vigência da promoção (Formatado: Y-m-d).
        /// </summary>
        [JsonProperty("start_promotion")]
        [JsonConverter(typeof(NullDateTimeConverter), "yyyy-MM-dd")]
        public DateTime StartPromotion { get; set; }
        /// <summary>
        /// Data de término de vigência da promoção (Formatado: Y-m-d).
        /// </summary>
        [JsonProperty("end_promotion")]
        [JsonConverter(typeof(NullDateTimeConverter), "yyyy-MM-dd")]
        public DateTime EndPromotion { get; set; }
        /// <summary>
        /// Imposto sobre produtos industrializados.
        /// </summary>
        [JsonProperty("ipi_value")]
        public decimal IpiValue { get; set; }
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
        [JsonProperty("weight")]
        public decimal Weight { get; set; }
        /// <summary>
        /// Comprimento do produto.
        /// </summary>
        [JsonProperty("length")]
        public decimal Length { get; set; }
        /// <summary>
        /// Largura do produto.
        /// </summary>
        [JsonProperty("width")]
        public decimal Width { get; set; }
        /// <summary>
        /// Altura do produto.
        /// </summary>
        [JsonProperty("height")]
        public decimal Height { get; set; }
        /// <summary>
        /// Estoque.
        /// </summary>
        [JsonProperty("stock")]
        public decimal Stock { get; set; }
        /// <summary>
        /// ID da categoria principal do produto.
        /// </summary>
        [JsonProperty("category_id")]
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
        /// Disponibilidade em dias: Necessário definir os dias de disponibilidade na loja.
        /// </summary>
        [JsonProperty("availability_days")]
        public Int32 AvailabilityDays { get; set; }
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
            // The getter never returns null, so "related_categories" is always sent, as "" when
            // there are none.
            get { return String.Join(",", _relatedCategories.ToArray()); }
            set {
                // Null keeps the current IDs. Any other value replaces them all.
                if (value == null)
                    return;
                _relatedCategories.Clear();
                value = value.Trim();
                // " 4,12 " becomes [4, 12]. Empty entries are skipped, so "" (the getter's value
                // for no IDs) gives an empty list; a non-numeric entry makes int.Parse throw.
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
            // Appends without checking for duplicates.
            _relatedCategories.Add(relatedCategoryId);
        }
        /// <summary>
        /// Data do lançamento do produto, quando utilizado.
        /// </summary>
        [JsonProperty("release_date")]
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
        /// The type is always "keywords" and local is always 1. Only Content is set by callers.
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
        
        /// <summary>
        /// Adiciona uma palavra chave. SEO
        /// </summary>
        public void AddMetatag(string keywordContent)
        {
            // Null is rejected so that no metatag goes out without content.
            if (keywordContent == null) throw new ArgumentNullException(nameof(keywordContent));
            this.Metatag.Add(new _Metatag() { Content = keywordContent });
        }

        /// <summary>
        /// Virtual Product
        /// </summary>
        [JsonProperty("virtual_product")]
        public Int32 VirtualProduct { get; set; }
        /// <summary>
        /// Virtual Product: Boolean
        /// </summary>
        [JsonIgnore]
        public bool IsVirtualProduct { get { return this.VirtualProduct == 1; } set { this.VirtualProduct = value ? 1 : 0; } }

        /// <summary>
        /// Gera o corpo do JSON
        /// </summary>
        public string GetBody()
        {
            // Null strings are dropped. Numbers, Available and VirtualProduct are always sent, so
            // unset ones go out as 0 or false. MinValue dates go out as null.
            var options = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            };
            return JsonConvert.SerializeObject(this, options);
        }
    }
}
