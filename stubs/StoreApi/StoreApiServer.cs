// Stand-in for the store platform's web API (under /web_api/) and the media hosting service
// (under /media/), which can't be had here. Written from the calls that Dalledex.TrayApiClient
// makes: every answer is computed from the request and the state loaded from the store file,
// kept in memory only.
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.StaticFiles;

namespace StoreApi
{
    public static class StoreApiServer
    {
        const int MaxLimit = 50;

        /// <summary>
        /// Builds the stand-in from command-line style arguments: --urls as any ASP.NET Core
        /// program takes it, and --store, the path of the store file.
        /// </summary>
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var store = JsonNode.Parse(File.ReadAllText(builder.Configuration["store"] ?? "store.json")).AsObject();
            var orders = store["orders"].AsArray().Select(o => o.AsObject()).ToList();
            var statuses = store["statuses"].AsArray().Select(s => s.AsObject()).ToList();
            var products = new Dictionary<int, JsonObject>();
            var variants = new Dictionary<int, JsonObject>();
            var accessTokens = new HashSet<string>();
            var refreshTokens = new HashSet<string>();
            var nextId = 1;
            var gate = new SemaphoreSlim(1);

            var app = builder.Build();

            // One request at a time, so the state needs no further locking.
            app.Use(async (ctx, next) =>
            {
                await gate.WaitAsync();
                try { await next(); } finally { gate.Release(); }
            });

            // Every store call but auth needs an access token that this stand-in issued.
            app.Use(async (ctx, next) =>
            {
                var path = ctx.Request.Path.Value.TrimEnd('/');
                if (path.StartsWith("/web_api/") && path != "/web_api/auth" && !accessTokens.Contains(ctx.Request.Query["access_token"].ToString()))
                {
                    await Results.Json(Message(401, "Token de acesso inválido."), statusCode: 401).ExecuteAsync(ctx);
                    return;
                }
                await next();
            });

            JsonObject IssueTokens(string message)
            {
                var access = NewToken();
                var refresh = NewToken();
                accessTokens.Add(access);
                refreshTokens.Add(refresh);
                return new JsonObject
                {
                    ["code"] = 200,
                    ["message"] = message,
                    ["access_token"] = access,
                    ["refresh_token"] = refresh,
                    ["date_expiration_access_token"] = DateTime.Now.AddHours(3).ToString("yyyy-MM-dd HH:mm:ss"),
                    ["date_expiration_refresh_token"] = DateTime.Now.AddDays(30).ToString("yyyy-MM-dd HH:mm:ss"),
                };
            }

            app.MapPost("/web_api/auth", async (HttpContext ctx) =>
            {
                var form = ctx.Request.HasFormContentType ? await ctx.Request.ReadFormAsync() : null;
                if (form == null || form["consumer_key"] != Text(store["consumer_key"]) || form["consumer_secret"] != Text(store["consumer_secret"]) || form["code"] != Text(store["code"]))
                    return Results.Json(Message(401, "Credenciais inválidas."), statusCode: 401);

                var answer = IssueTokens("Autenticação realizada com sucesso");
                answer["date_activated"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                answer["store_id"] = store["store_id"]?.DeepClone();
                return Results.Json(answer);
            });

            app.MapGet("/web_api/auth", (HttpContext ctx) =>
            {
                if (!refreshTokens.Contains(ctx.Request.Query["refresh_token"].ToString()))
                    return Results.Json(Message(401, "Refresh token inválido."), statusCode: 401);

                return Results.Json(IssueTokens("Token atualizado com sucesso"));
            });

            app.MapGet("/web_api/orders", (HttpContext ctx) =>
            {
                var query = ctx.Request.Query;
                IEnumerable<JsonObject> found = orders;
                foreach (var field in new[] { "status", "id", "partner_id", "session_id", "sending_code", "shipment", "point_sale", "payment_form", "access_code", "external_code" })
                {
                    if (!string.IsNullOrEmpty(query[field]))
                    {
                        var pattern = "^" + string.Join(".*", query[field].ToString().Split('%').Select(Regex.Escape)) + "$";
                        found = found.Where(o => Regex.IsMatch(Text(o[field]), pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline));
                    }
                }
                if (!string.IsNullOrEmpty(query["modified"]))
                {
                    var range = query["modified"].ToString().Split(',');
                    var start = DateTime.Parse(range[0], CultureInfo.InvariantCulture).Date;
                    var end = range.Length > 1 ? DateTime.Parse(range[1], CultureInfo.InvariantCulture).Date : DateTime.MaxValue.Date;
                    found = found.Where(o => DateTime.TryParse(Text(o["modified"]), CultureInfo.InvariantCulture, out var m) && m.Date >= start && m.Date <= end);
                }
                var sort = query["sort"].ToString();
                if (sort.EndsWith("_asc") || sort.EndsWith("_desc"))
                {
                    var field = sort.Substring(0, sort.LastIndexOf('_'));
                    var sorted = found.ToList();
                    sorted.Sort((a, b) => Compare(a[field], b[field]) * (sort.EndsWith("_desc") ? -1 : 1));
                    found = sorted;
                }
                return Results.Json(Page(ctx, found, "Orders", "Order"));
            });

            app.MapGet("/web_api/orders/statuses", (HttpContext ctx) =>
            {
                var showBackOffice = ctx.Request.Query["show_backoffice"].ToString();
                var found = statuses.Where(s => showBackOffice == "" || Text(s["show_backoffice"]) == showBackOffice);
                return Results.Json(Page(ctx, found, "OrderStatuses", "OrderStatus"));
            });

            app.MapGet("/web_api/orders/{id}/complete", (string id) =>
            {
                var order = orders.FirstOrDefault(o => Text(o["id"]) == id);
                if (order == null)
                    return Results.Json(Message(404, "Pedido não encontrado."), statusCode: 404);

                order["OrderInvoice"] ??= new JsonArray();
                return Results.Json(new JsonObject { ["Order"] = order.DeepClone() });
            });

            app.MapPut("/web_api/orders/{id}", async (HttpContext ctx, string id) =>
            {
                var order = orders.FirstOrDefault(o => Text(o["id"]) == id);
                if (order == null)
                    return Results.Json(Message(404, "Pedido não encontrado."), statusCode: 404);

                var body = await ReadJson(ctx);
                if (body["status_id"] != null)
                {
                    var status = statuses.FirstOrDefault(s => Text(s["id"]) == Text(body["status_id"]));
                    if (status == null)
                        return Results.Json(Message(400, "Status inexistente."), statusCode: 400);

                    order["status"] = Text(status["status"]);
                    body.Remove("status_id");
                }
                Merge(order, body);
                return Results.Json(Saved(200, "Pedido alterado com sucesso", order["id"].DeepClone()));
            });

            app.MapPost("/web_api/orders/{id}/invoices", async (HttpContext ctx, string id) =>
            {
                var order = orders.FirstOrDefault(o => Text(o["id"]) == id);
                if (order == null)
                    return Results.Json(Message(404, "Pedido não encontrado."), statusCode: 404);

                var invoice = await ReadJson(ctx);
                var empty = new[] { "number", "serie", "key" }.FirstOrDefault(f => Text(invoice[f]) == "");
                if (empty != null)
                    return Results.Json(Message(400, $"Campo {empty} não informado."), statusCode: 400);

                invoice["id"] = nextId++;
                (order["OrderInvoice"] ??= new JsonArray()).AsArray().Add(invoice);
                return Results.Json(Saved(201, "Nota fiscal cadastrada com sucesso", invoice["id"].DeepClone()), statusCode: 201);
            });

            app.MapPost("/web_api/products", async (HttpContext ctx) =>
            {
                var product = await ReadJson(ctx);
                if (Text(product["name"]) == "")
                    return Results.Json(Invalid(ctx, "name", "O nome do produto é obrigatório."), statusCode: 400);

                var id = nextId++;
                product["id"] = id;
                products[id] = product;
                return Results.Json(Saved(201, "Produto cadastrado com sucesso", id), statusCode: 201);
            });

            app.MapPut("/web_api/products/{id:int}", async (HttpContext ctx, int id) =>
            {
                if (!products.ContainsKey(id))
                    return Results.Json(Message(404, "Produto não encontrado."), statusCode: 404);

                Merge(products[id], await ReadJson(ctx));
                return Results.Json(Saved(200, "Produto alterado com sucesso", id));
            });

            app.MapPost("/web_api/products/variants", async (HttpContext ctx) =>
            {
                var variant = await ReadJson(ctx);
                if (!int.TryParse(Text(variant["product_id"]), out var productId) || !products.ContainsKey(productId))
                    return Results.Json(Invalid(ctx, "product_id", "Produto não encontrado."), statusCode: 400);

                var id = nextId++;
                variant["id"] = id;
                variants[id] = variant;
                return Results.Json(Saved(201, "Variação cadastrada com sucesso", id), statusCode: 201);
            });

            app.MapPut("/web_api/products/variants/{id:int}", async (HttpContext ctx, int id) =>
            {
                if (!variants.ContainsKey(id))
                    return Results.Json(Message(404, "Variação não encontrada."), statusCode: 404);

                Merge(variants[id], await ReadJson(ctx));
                return Results.Json(Saved(200, "Variação alterada com sucesso", id));
            });

            app.MapGet("/web_api/meli/tracking_labels", (HttpContext ctx) =>
            {
                var type = ctx.Request.Query["type"].ToString();
                var wanted = ctx.Request.Query["orders"].ToString();
                var unknown = wanted.Split(',').FirstOrDefault(w => !orders.Any(o => Text(o["id"]) == w));
                if (unknown != null)
                    return Results.Json(Message(404, $"Pedido {unknown} não encontrado."), statusCode: 404);

                var printUrl = $"{ctx.Request.Scheme}://{ctx.Request.Host}/web_api/meli/labels/{Uri.EscapeDataString(type)}?orders={Uri.EscapeDataString(wanted)}";
                return Results.Json(new JsonObject { ["Code"] = 200, ["print_url"] = printUrl });
            });

            app.MapPost("/media/Image/{key}", async (HttpContext ctx, string key) =>
            {
                if (ctx.Request.Headers.Authorization.ToString() != "Bearer " + Text(store["media_bearer"]))
                    return Results.Json(new JsonObject { ["message"] = "Unauthorized" }, statusCode: 401);

                var file = ctx.Request.HasFormContentType ? (await ctx.Request.ReadFormAsync()).Files.FirstOrDefault(f => f.FileName != "") : null;
                if (file == null)
                    return Results.Json(new JsonObject { ["message"] = "No file" }, statusCode: 400);

                if (!new FileExtensionContentTypeProvider().TryGetContentType(file.FileName, out var mimeType))
                    mimeType = "application/octet-stream";

                var get = $"{ctx.Request.Scheme}://{ctx.Request.Host}/media/Image/{Uri.EscapeDataString(key)}/{Uri.EscapeDataString(file.FileName)}";
                return Results.Json(new JsonObject
                {
                    ["filename"] = file.FileName,
                    ["length"] = file.Length,
                    ["mimeType"] = mimeType,
                    ["uris"] = new JsonObject { ["get"] = get, ["getOnce"] = get + "?once=" + NewToken() },
                }, statusCode: 201);
            });

            return app;
        }

        static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();

        static string Text(JsonNode node) => node?.ToString() ?? "";

        static JsonObject Message(int code, string message) => new JsonObject { ["code"] = code, ["message"] = message };

        static JsonObject Saved(int code, string message, JsonNode id) => new JsonObject { ["message"] = message, ["id"] = id, ["code"] = code };

        /// <summary>A 400 body as Response400Body reads it, with the cause under the field's name.</summary>
        static JsonObject Invalid(HttpContext ctx, string field, string cause) => new JsonObject
        {
            ["code"] = 400,
            ["url"] = ctx.Request.Path.Value,
            ["name"] = "Bad Request",
            ["causes"] = new JsonObject { [field] = new JsonArray(cause) },
        };

        static async Task<JsonObject> ReadJson(HttpContext ctx)
        {
            var text = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
            return JsonNode.Parse(text).AsObject();
        }

        static void Merge(JsonObject target, JsonObject fields)
        {
            foreach (var field in fields.ToList())
                target[field.Key] = field.Value?.DeepClone();
        }

        /// <summary>Numbers, sent as numbers or text, compare by value; anything else as text.</summary>
        static int Compare(JsonNode a, JsonNode b)
        {
            if (decimal.TryParse(Text(a), NumberStyles.Number, CultureInfo.InvariantCulture, out var x) && decimal.TryParse(Text(b), NumberStyles.Number, CultureInfo.InvariantCulture, out var y))
                return x.CompareTo(y);
            return string.Compare(Text(a), Text(b), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>One page of items, each wrapped under its name: limit 30 unless asked, 50 at most.</summary>
        static JsonObject Page(HttpContext ctx, IEnumerable<JsonObject> items, string listName, string itemName)
        {
            var all = items.ToList();
            var limit = int.TryParse(ctx.Request.Query["limit"], out var l) && l > 0 ? Math.Min(l, MaxLimit) : 30;
            var page = int.TryParse(ctx.Request.Query["page"], out var p) && p > 0 ? p : 1;
            var list = new JsonArray();
            foreach (var item in all.Skip((page - 1) * limit).Take(limit))
                list.Add(new JsonObject { [itemName] = item.DeepClone() });
            return new JsonObject
            {
                ["paging"] = new JsonObject { ["total"] = all.Count, ["page"] = page, ["offset"] = (page - 1) * limit, ["limit"] = limit, ["maxLimit"] = MaxLimit },
                [listName] = list,
            };
        }
    }
}
