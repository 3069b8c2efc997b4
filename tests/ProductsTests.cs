/*
 * Exercises the Products wrapper against a server that StandIn starts. The tests add products and
 * variants, then change them by the ids the server gave back. Each call answers with a code and an
 * id, and the JSON actually sent is kept in LastRequestBody. A failure throws and sets ErrorCode,
 * and for a status answer it also fills ErrorContent. The last test uses no server, to show how a
 * request that gets no HTTP status is reported.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Dalledex.TrayApiClient.v100;
using Dalledex.TrayApiClient.v100.Models;
using Dalledex.TrayApiClient.v100.Models.Products;
using Dalledex.TrayApiClient.v100VBA;
using Newtonsoft.Json;
using Xunit;

namespace Dalledex.TrayApiClient.Tests
{
    public class ProductsTests
    {
        /// <summary>
        /// Adds a product with a name and a price and returns the new id, so later steps can refer
        /// to a kept product. A request with no name is refused, as a later test shows.
        /// </summary>
        private static int AddProduct(Products products, string name)
        {
            var request = products.CreateAddProductRequest();
            request.Name = name;
            request.Price = 25.90m;
            return products.AddProduct(request.GetBody()).Id;
        }

        [Fact]
        public void AddProductKeepsTheProductUnderANewId()
        {
            using (var standIn = new StandIn())
            {
                var products = standIn.Products();
                var request = products.CreateAddProductRequest();
                request.Name = "Caneca";
                // An empty RelatedCategories is still accepted.
                request.RelatedCategories = "";
                var answer = products.AddProduct(request.GetBody());

                Assert.Equal(201, answer.Code);
                Assert.True(answer.Id > 0);
                // The body that was sent is exactly what GetBody returns.
                Assert.Equal(request.GetBody(), products.LastRequestBody);
                // Changing the stock under the new id answers with that same id, which shows the
                // product was kept.
                Assert.Equal(answer.Id, products.ChangeStock(answer.Id, 3).Id);
            }
        }

        [Fact]
        public void ChangeProductChangesAKeptProduct()
        {
            using (var standIn = new StandIn())
            {
                var products = standIn.Products();
                var id = AddProduct(products, "Caneca");
                var request = products.CreateChangeProductRequest();
                request.Name = "Caneca azul";
                request.RelatedCategories = "";

                var answer = products.ChangeProduct(id, request.GetBody());
                Assert.Equal(200, answer.Code);
                Assert.Equal(id, answer.Id);
            }
        }

        [Fact]
        public void ChangeStockSendsTheStockOfAKeptProduct()
        {
            using (var standIn = new StandIn())
            {
                var products = standIn.Products();
                var id = AddProduct(products, "Caneca");

                var answer = products.ChangeStock(id, 12);
                Assert.Equal(200, answer.Code);
                Assert.Equal(id, answer.Id);
                // The stock goes out as the number 12 under the key stock.
                Assert.Equal(12m, (decimal)Newtonsoft.Json.Linq.JObject.Parse(products.LastRequestBody)["stock"]);
                // ServicePath builds the product route from the id alone.
                Assert.Equal($"products/{id}", products.Client.ServicePath(id));
            }
        }

        [Fact]
        public void AddProductVariantKeepsAVariantOfAKeptProduct()
        {
            using (var standIn = new StandIn())
            {
                var products = standIn.Products();
                var id = AddProduct(products, "Camiseta");
                // StartPromotion carries a time of day and EndPromotion is left unset, so the test
                // can check how both are written.
                var request = new ProductsVariantsPostRequest() { ProductId = id, Price = 30m, Stock = 4, StartPromotion = new DateTime(2025, 1, 10, 9, 0, 0) };
                request.Sku.Add(new ProductsVariantsPostRequest._Sku() { Type = "Cor", Value = "Azul" });

                var answer = products.AddProductVariant(request);
                Assert.Equal(201, answer.Code);
                var sent = Newtonsoft.Json.Linq.JObject.Parse(products.LastRequestBody);
                // The date goes out without its time part. The unset EndPromotion goes out as JSON
                // null rather than being dropped.
                Assert.Equal("2025-01-10", (string)sent["start_promotion"]);
                Assert.Equal(Newtonsoft.Json.Linq.JTokenType.Null, sent["end_promotion"].Type);
                Assert.Equal(200, products.ChangeProductVariant(answer.Id, new ProductsVariantsPutRequest() { Stock = 2 }).Code);
                // An id 100 past the new product names no kept product, and the server answers 400
                // rather than 404.
                request.ProductId = id + 100;
                Assert.Throws<UnexpectedHttpStatusException>(() => products.AddProductVariant(request));
                Assert.Equal(400, products.ErrorCode);
            }
        }

        [Fact]
        public void ChangeProductVariantChangesAKeptVariant()
        {
            using (var standIn = new StandIn())
            {
                var products = standIn.Products();
                // A ProductId of a kept product is all a variant needs to be added.
                var variantId = products.AddProductVariant(new ProductsVariantsPostRequest() { ProductId = AddProduct(products, "Camiseta") }).Id;

                var answer = products.ChangeProductVariant(variantId, new ProductsVariantsPutRequest() { Price = 35m, Stock = 1, EndPromotion = new DateTime(2025, 2, 1) });
                Assert.Equal(200, answer.Code);
                // EndPromotion, set here on the change request, is also written date-only.
                Assert.Equal("2025-02-01", (string)Newtonsoft.Json.Linq.JObject.Parse(products.LastRequestBody)["end_promotion"]);
                Assert.Equal(variantId, answer.Id);
            }
        }

        [Fact]
        public void ARefusedProductCarriesTheCausesAndTheBodyThatWasSent()
        {
            using (var standIn = new StandIn())
            {
                var products = standIn.Products();
                // The request is fresh with no name set, and the server refuses it.
                var json = products.CreateAddProductRequest().GetBody();

                var refused = Assert.Throws<UnexpectedHttpStatusException>(() => products.AddProduct(json));
                Assert.Equal(400, products.ErrorCode);
                // The exception and LastRequestBody both hold the JSON that was sent, even though
                // the call failed.
                Assert.Equal(json, refused.RequestBody);
                Assert.Equal(json, products.LastRequestBody);
                // ErrorContent holds the answer body. It reads as a Response400Body whose Causes
                // are keyed by field name.
                var body = JsonConvert.DeserializeObject<Response400Body>(products.ErrorContent);
                Assert.Equal(400, body.Code);
                Assert.True(body.Causes.ContainsKey("name"));
            }
        }

        [Fact]
        public void AFailureWithNoStatusComesBackAsRequestExceptionWithTheBody()
        {
            // Port 0 makes the system pick a free port. Stopping the listener at once leaves
            // nothing listening there, so the request gets no HTTP answer.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var products = new Products();
            products.Initialize($"http://127.0.0.1:{port}/web_api/", "token");

            // With no status to report, the failure is a RequestException, ErrorCode is
            // E_EXCEPTION, and the transport error is kept as the inner exception.
            var failed = Assert.Throws<RequestException>(() => products.ChangeStock(5, 3));
            Assert.Equal(Products.E_EXCEPTION, products.ErrorCode);
            // The request body is still recorded, and the stock of 3 is written as 3.0.
            Assert.Equal("{\"stock\":3.0}", failed.RequestBody);
            Assert.NotNull(failed.InnerException);
            // An empty base address is refused at Initialize.
            Assert.Throws<ArgumentException>(() => new Products().Initialize("", "token"));
        }
    }
}
