/*
 * Runs a local StoreApi server for the tests and hands out clients already signed in to it. The
 * constructor writes a store file, starts the server on that file and records the addresses the
 * server bound to. Token, Orders and Products rely on those addresses. Dispose stops the server
 * before it deletes the file.
 */
using System;
using System.IO;
using System.Linq;
using Dalledex.TrayApiClient.v100.Models;
using Dalledex.TrayApiClient.v100VBA;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using StoreApi;

namespace Dalledex.TrayApiClient.Tests
{
    /// <summary>
    /// Starts the stand-in on a free loopback port with a store file written here: the statuses
    /// that SupportedStatuses names (after any extra ones asked for) and four orders.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        /// <summary>
        /// The store file holds these credentials, and Token passes Key, Secret and Code to Gerar,
        /// so both sides must agree.
        /// </summary>
        public const string Key = "test-key";
        public const string Secret = "test-secret";
        public const string Code = "test-code";
        public const string Bearer = "test-bearer";

        private readonly WebApplication app;
        /// <summary>
        /// GetTempFileName creates an empty file at once, and Dispose deletes it.
        /// </summary>
        private readonly string storeFile = Path.GetTempFileName();

        public string BaseAddress { get; }
        public string MediaAddress { get; }

        public StandIn(int extraStatuses = 0)
        {
            // Extra statuses are listed first, so they take the lowest ids. Names containing % are
            // left out, and the rest keep the order GetFields returns.
            var names = Enumerable.Range(1, extraStatuses).Select(i => "EXTRA " + i)
                .Concat(typeof(SupportedStatuses).GetFields().Select(f => (string)f.GetValue(null)).Where(n => !n.Contains("%")));
            // Order fields are written as strings, and the quotation field appears as a number, an
            // empty string and null. Order 1003 is written ahead of 1001.
            var store = new
            {
                consumer_key = Key,
                consumer_secret = Secret,
                code = Code,
                store_id = 77,
                media_bearer = Bearer,
                statuses = names.Select((n, i) => new { id = i + 1, status = n, show_backoffice = 1 }),
                orders = new object[]
                {
                    new { id = "1003", status = "A ENVIAR", date = "2026-12-03", modified = "2026-12-03 10:00:00", total = "20.00", discount_coupon = "", id_quotation = (string)null, ProductsSold = new[] { new { id = "9" } } },
                    new { id = "1001", status = "A ENVIAR", date = "2026-12-01", modified = "2026-12-01 10:00:00", total = "10.50", discount_coupon = "1.50", id_quotation = "5", ProductsSold = new[] { new { id = "7" }, new { id = "8" } } },
                    new { id = "1002", status = "PENDENTE", date = "2026-12-02", modified = "2026-12-02 10:00:00", total = "30.00", discount_coupon = "", id_quotation = "", ProductsSold = new object[0] },
                    new { id = "1004", status = "A ENVIAR ML", date = "2026-12-04", modified = "2026-12-04 10:00:00", total = "40.00", discount_coupon = "", id_quotation = "", ProductsSold = new object[0] },
                },
            };
            File.WriteAllText(storeFile, JsonConvert.SerializeObject(store));

            // Port 0 lets the system choose a free port, so several instances do not collide.
            // Logging is raised to Warning.
            app = StoreApiServer.Create(new[] { "--urls", "http://127.0.0.1:0", "--store", storeFile, "--Logging:LogLevel:Default", "Warning" });
            app.StartAsync().GetAwaiter().GetResult();
            // The chosen port is known only from app.Urls, once the server has started.
            var root = app.Urls.First().TrimEnd('/');
            BaseAddress = root + "/web_api/";
            MediaAddress = root + "/media/";
        }

        /// <summary>An access token, got as a macro gets it.</summary>
        public string Token()
        {
            // Each call runs a new Auth exchange, so each client gets its own token.
            var auth = new Auth();
            auth.Initialize(BaseAddress);
            return auth.Gerar(Key, Secret, Code).AccessToken;
        }

        public Orders Orders()
        {
            var orders = new Orders();
            orders.Initialize(BaseAddress, Token());
            return orders;
        }

        public Products Products()
        {
            var products = new Products();
            products.Initialize(BaseAddress, Token());
            return products;
        }

        public void Dispose()
        {
            // The server is stopped before its store file is deleted.
            app.StopAsync().GetAwaiter().GetResult();
            File.Delete(storeFile);
        }
    }
}
