/*
 * Exercises the request and response models without a server. Newtonsoft.Json reads order lists
 * whose empty dates and numbers come as null, "" or zero dates. Filter objects build query
 * strings, and product and invoice requests build JSON bodies. One test also loads
 * ReleaseInformation by late binding, as a macro does.
 */
using System;
using System.Globalization;
using Dalledex.TrayApiClient.v100.Models.Meli;
using Dalledex.TrayApiClient.v100.Models.Orders;
using Dalledex.TrayApiClient.v100.Models.Products;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Dalledex.TrayApiClient.Tests
{
    public class ModelTests
    {
        [Fact]
        public void OrderListReadsEmptyDatesCouponsAndQuotationsAsZero()
        {
            var body = @"{""paging"": {""total"": 3, ""page"": 1, ""offset"": 0, ""limit"": 30, ""maxLimit"": 50}, ""Orders"": [
                {""Order"": {""id"": ""1"", ""date"": null, ""shipment_date"": ""0000-00-00"", ""estimated_delivery_date"": ""0000-00-00 00:00:00"", ""discount_coupon"": """", ""id_quotation"": null, ""total"": ""12.50""}},
                {""Order"": {""id"": ""2"", ""date"": """", ""discount_coupon"": null, ""id_quotation"": """"}},
                {""Order"": {""id"": ""3"", ""date"": ""2026-03-05 14:00:00"", ""discount_coupon"": ""7.25"", ""id_quotation"": ""42""}}]}";

            // The three orders cover the empty forms of the fields. Order 1 has a null date, zero
            // dates "0000-00-00" and "0000-00-00 00:00:00", an empty coupon and a null quotation.
            // Order 2 has an empty date, a null coupon and an empty quotation. Order 3 has real
            // values.
            var response = JsonConvert.DeserializeObject<OrdersListagemGetResponse>(body);

            Assert.Equal(3, response.TotalOrdersInPage);
            var first = response.GetOrderByIndex(0);
            // Each empty or all-zero date reads as DateTime.MinValue, and each empty or null
            // coupon or quotation reads as 0. A total sent as the text "12.50" still reads as the
            // decimal 12.50.
            Assert.Equal(DateTime.MinValue, first.Date);
            Assert.Equal(DateTime.MinValue, first.ShipmentDate);
            Assert.Equal(DateTime.MinValue, first.EstimatedDeliveryDate);
            Assert.Equal(0m, first.DiscountCoupon);
            Assert.Equal(0, first.IdQuotation);
            Assert.Equal(12.50m, first.Total);
            var second = response.GetOrderByIndex(1);
            Assert.Equal(DateTime.MinValue, second.Date);
            Assert.Equal(0m, second.DiscountCoupon);
            Assert.Equal(0, second.IdQuotation);
            var third = response.GetOrderByIndex(2);
            Assert.Equal(new DateTime(2026, 3, 5, 14, 0, 0), third.Date);
            Assert.Equal(7.25m, third.DiscountCoupon);
            Assert.Equal(42, third.IdQuotation);

            var culture = CultureInfo.CurrentCulture;
            // A copy of the invariant culture with a day-first short date pattern. If parsing
            // followed the current culture, 03 and 05 could be swapped, so this checks that the
            // date still reads as March 5.
            var dayFirst = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            dayFirst.DateTimeFormat.ShortDatePattern = "dd/MM/yyyy";
            CultureInfo.CurrentCulture = dayFirst;
            try
            {
                Assert.Equal(new DateTime(2026, 3, 5, 14, 0, 0), JsonConvert.DeserializeObject<_Order>(@"{""date"": ""2026-03-05T14:00:00""}").Date);
            }
            finally
            {
                // Restoring the culture in finally keeps the day-first pattern from leaking into
                // later tests on this thread, even when the assert fails.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AMacroCreatesReleaseInformationToReadTheVersion()
        {
            // Created through Activator and read through dynamic, the way a macro binds late,
            // rather than by a typed call.
            dynamic release = Activator.CreateInstance(typeof(v100VBA.ReleaseInformation));
            Assert.Equal("1.0.26", (string)release.Version);
        }

        [Fact]
        public void QueriesCarryOnlyTheFiltersThatWereSet()
        {
            var orders = new OrdersListagemGetRequest.RequestFilters();
            // With no filter set, the query is empty.
            Assert.Equal(string.Empty, orders.GetQuery());
            orders.Status = "A ENVIAR%";
            orders.SetPointSale(OrdersListagemGetRequest.RequestFilters.SupportedPointSales._Any);
            orders.SetSort("id", OrdersListagemGetRequest.RequestFilters.SortModes.Desc);
            orders.SetLimit(50, 2);
            orders.SessionId = "s 1";
            // The space becomes %20 and the percent sign %25. _Any adds no point_sale, and Desc
            // gives sort=id_desc. The parameters come in a fixed order: session_id follows sort
            // even though it was set last.
            Assert.Equal("status=A%20ENVIAR%25&limit=50&page=2&sort=id_desc&session_id=s%201", orders.GetQuery());
            orders.SetPointSale(OrdersListagemGetRequest.RequestFilters.SupportedPointSales.MercadoLivre);
            orders.SetSort("id", OrdersListagemGetRequest.RequestFilters.SortModes._None);
            // MercadoLivre adds point_sale=MERCADO%20LIVRE at the end, and _None drops sort.
            Assert.Equal("status=A%20ENVIAR%25&limit=50&page=2&session_id=s%201&point_sale=MERCADO%20LIVRE", orders.GetQuery());
            Assert.Throws<ArgumentOutOfRangeException>(() => orders.SetLimit(10, -1));
            // The refused SetLimit call with a negative page leaves the earlier limit of 50 in
            // place.
            Assert.Equal(50, orders.Limit);

            var statuses = new OrderStatusesGetRequest();
            // The statuses request sends show_backoffice=1 by default. Setting ShowBackOffice to
            // false gives 0, and SetLimit returns the filters, so SetSort can be chained after it.
            Assert.Equal("show_backoffice=1", statuses.GetQuery());
            statuses.Filters.Id = 5;
            statuses.Filters.ShowBackOffice = false;
            statuses.Filters.SetLimit(30, 2).SetSort("status", OrderStatusesGetRequest.RequestFilters.SortModes.Asc);
            Assert.Equal("id=5&show_backoffice=0&limit=30&page=2&sort=status_asc", statuses.GetQuery());

            var labels = new MeliTrackingLabelsGetRequest();
            Assert.Equal("type=pdf", labels.GetQuery());
            labels.Orders.Add("12");
            labels.Orders.Add("13");
            labels.UseTypeZpl2();
            // Orders are joined with commas and left unescaped, and UseTypeZpl2 replaces the
            // default pdf type.
            Assert.Equal("type=zpl2&orders=12,13", labels.GetQuery());
        }

        [Fact]
        public void BodiesWriteEmptyDatesAsNullAndDatesWithoutTime()
        {
            var product = new ProductsPostRequest() { Name = "Caneca", Price = 10.5m, StartPromotion = new DateTime(2024, 3, 5, 14, 0, 0) };
            product.AddRelatedCategory(4);
            product.AddRelatedCategory(12);
            product.AddMetatag("caneca");
            var json = JObject.Parse(product.GetBody());
            Assert.Equal("Caneca", (string)json["name"]);
            Assert.Equal(10.5m, (decimal)json["price"]);
            // StartPromotion is written as a date only, so its time of 14:00 is dropped.
            Assert.Equal("2024-03-05", (string)json["start_promotion"]);
            Assert.Equal(JTokenType.Null, json["end_promotion"].Type);
            Assert.Equal(JTokenType.Null, json["release_date"].Type);
            // EndPromotion and ReleaseDate, left unset, are written as JSON null, while an unset
            // Ean is left out of the body.
            Assert.Null(json["ean"]);
            // Related categories are sent as one comma-joined text, "4,12", not as an array.
            Assert.Equal("4,12", (string)json["related_categories"]);
            Assert.Equal("keywords", (string)json["metatag"][0]["type"]);

            var invoice = new OrdersInvoicesPostRequest() { IssueDate = new DateTime(2024, 3, 5, 14, 0, 0), Number = "10", Serie = "1", Value = 99.9m, Key = "K" };
            invoice.AddProductCfop(7, 0, "5102");
            json = JObject.Parse(invoice.GetBody());
            Assert.Equal("2024-03-05", (string)json["issue_date"]);
            // Unset link and xml_danfe are left out of the invoice body, not written as null.
            Assert.Null(json["link"]);
            Assert.Null(json["xml_danfe"]);
            Assert.Equal(99.9m, (decimal)json["value"]);
            Assert.Equal(7, (int)json["ProductCfop"][0]["product_id"]);
            Assert.Equal("5102", (string)json["ProductCfop"][0]["cfop"]);
        }
    }
}
