/*
 * Exercises the Orders wrapper and OrdersClient against a local server that StandIn starts. Each
 * test builds its own StandIn with a fresh store, so a status or invoice changed in one test does
 * not show in another. Orders calls run synchronously and report a failure both by throwing and
 * through ErrorCode and ErrorMessage, which the next successful call clears. OrdersClient calls
 * are awaited with GetAwaiter().GetResult(). The order data come from the four orders StandIn
 * writes, ids 1001 to 1004.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalledex.TrayApiClient.v100;
using Dalledex.TrayApiClient.v100.Clients;
using Dalledex.TrayApiClient.v100.Models.Orders;
using Dalledex.TrayApiClient.v100VBA;
using Xunit;

namespace Dalledex.TrayApiClient.Tests
{
    public class OrdersTests
    {
        [Fact]
        public void TodosPedidosMLListsTheOrdersToSendByIdAndClientsPageOrFilter()
        {
            using (var standIn = new StandIn())
            {
                // Of the four stored orders only 1002, whose status is PENDENTE, is left out. The
                // rest come back sorted by id, so 1001 leads even though 1003 is written first in
                // the store.
                var toSend = standIn.Orders().TodosPedidosML(1);

                Assert.Equal(3, toSend.Paging.Total);
                Assert.Equal(new[] { 1001, 1003, 1004 }, toSend.Orders.Select(o => o.Order.Id));
                // The coupon is stored as the string "1.50" and is read back as a decimal.
                Assert.Equal(1.50m, toSend.GetOrderByIndex(0).DiscountCoupon);
                // Index 1 is order 1003, whose id_quotation is null in the store, and it reads as
                // 0.
                Assert.Equal(0, toSend.GetOrderByIndex(1).IdQuotation);

                var client = new OrdersClient(new Uri(standIn.BaseAddress), standIn.Token());
                // Paging.Total counts all four orders whatever page size is asked for, and the
                // page starts at the lowest id.
                var page = client.GetAsync(1, 2).GetAwaiter().GetResult().BodyObject;
                Assert.Equal(4, page.Paging.Total);
                Assert.Equal(1001, page.GetOrderByIndex(0).Id);
                // The filter value is lowercase while the store holds PENDENTE, and the only match
                // is 1002.
                var filters = new OrdersListagemGetRequest.RequestFilters() { Status = "pendente" };
                Assert.Equal(1002, client.GetAsync(filters).GetAwaiter().GetResult().BodyObject.GetOrderByIndex(0).Id);
            }
        }

        [Fact]
        public void PedidoPorIdReadsTheOrdersCompleteData()
        {
            using (var standIn = new StandIn())
            {
                var order = standIn.Orders().PedidoPorId(1001).Order;

                Assert.Equal(1001, order.Id);
                Assert.Equal("A ENVIAR", order.Status);
                Assert.Equal(new DateTime(2026, 12, 1), order.Date);
                // The order has two ProductsSold entries, so the count is 2. No invoice has been
                // added yet, so the invoice count is 0.
                Assert.Equal(2, order.TotalProductsSold);
                Assert.Equal(0, order.TotalOrderInvoices);
            }
        }

        [Fact]
        public void GetStatusesAsyncListsTheStoresStatusesByPage()
        {
            using (var standIn = new StandIn())
            {
                var client = new OrdersClient(new Uri(standIn.BaseAddress), standIn.Token());
                // StandIn numbers statuses from 1, and with no extra statuses the store holds 11.
                // A page of five that is the second page holds ids 6 to 10, so index 0 is id 6.
                var statuses = client.GetStatusesAsync(5, 2).GetAwaiter().GetResult().BodyObject;

                Assert.Equal(11, statuses.Paging.Total);
                Assert.Equal(5, statuses.TotalStatusesInPage);
                Assert.Equal(6, statuses.GetStatusByIndex(0).Id);
            }
        }

        [Fact]
        public void ChangeStatusSetsTheOrdersStatusByName()
        {
            using (var standIn = new StandIn())
            {
                var orders = standIn.Orders();

                // The status is given by name. A 200 answer echoes the order id.
                var answer = orders.ChangeStatusEnviado(1001);
                Assert.Equal(200, answer.Code);
                Assert.Equal(1001, answer.Id);
                Assert.Equal("ENVIADO", orders.PedidoPorId(1001).Order.Status);
                Assert.Equal(new[] { 1003, 1004 }, orders.TodosPedidosML(1).Orders.Select(o => o.Order.Id));

                // A status can be moved back and changed again, and each change is read back
                // through PedidoPorId.
                orders.ChangeStatusAEnviar(1001);
                Assert.Equal("A ENVIAR", orders.PedidoPorId(1001).Order.Status);
                orders.ChangeStatusProblemasNaEntrega(1001);
                Assert.Equal("PROBLEMAS NA ENTREGA", orders.PedidoPorId(1001).Order.Status);
            }
        }

        [Fact]
        public void AddNFeSendsTheInvoiceToTheOrder()
        {
            using (var standIn = new StandIn())
            {
                var orders = standIn.Orders();
                // CreateNfeRequest opens a pending invoice request. AddNfeXmlDanfe and
                // AddNfeProductCfop add to that request, so they must come after it, and AddNFe
                // sends it to the given order.
                orders.CreateNfeRequest(new DateTime(2026, 12, 5), "123", "1", 10.50m, "3526", "http://nfe/123");
                orders.AddNfeXmlDanfe("<nfe/>");
                orders.AddNfeProductCfop(7, 0, "5102");

                var answer = orders.AddNFe(1001);
                Assert.Equal(201, answer.Code);
                var order = orders.PedidoPorId(1001).Order;
                Assert.Equal(1, order.TotalOrderInvoices);
                // The id in the 201 answer is the id of the invoice now listed on the order.
                Assert.Equal(answer.Id, order.GetOrderInvoiceByIndex(0).Id);
            }
        }

        [Fact]
        public void FailuresAreToldThroughErrorCodeAndErrorMessage()
        {
            using (var standIn = new StandIn())
            {
                var orders = standIn.Orders();

                // A 404 both throws and leaves the status code and reason in ErrorCode and
                // ErrorMessage. The exception also carries the answer body in Content.
                var notFound = Assert.Throws<UnexpectedHttpStatusException>(() => orders.PedidoPorId(9999));
                Assert.Equal(404, orders.ErrorCode);
                Assert.Equal("Not Found", orders.ErrorMessage);
                Assert.Contains("Pedido", notFound.Content);

                // A later call that succeeds resets both error properties, so they describe only
                // the last call.
                orders.PedidoPorId(1001);
                Assert.Equal(0, orders.ErrorCode);
                Assert.Equal(string.Empty, orders.ErrorMessage);
            }
        }

        [Fact]
        public void UninitializedOrdersAndEmptyInitializeArgumentsAreRefused()
        {
            // No StandIn is started here. An Orders that was never initialized refuses calls with
            // a plain Exception and sets ErrorCode to E_EXCEPTION.
            var orders = new Orders();
            var notInitialized = Assert.Throws<Exception>(() => orders.TodosPedidosML(1));
            Assert.Equal("Cliente não inicializado.", notInitialized.Message);
            Assert.Equal(Orders.E_EXCEPTION, orders.ErrorCode);
            Assert.Equal("Cliente não inicializado.", orders.ErrorMessage);
            // An empty token is refused with ArgumentException, and the failed Initialize leaves
            // WasInitialized false.
            Assert.Throws<ArgumentException>(() => orders.Initialize("http://127.0.0.1/", ""));
            Assert.False(orders.WasInitialized);
        }

        [Fact]
        public void AnUnknownStatusNameIsRefusedAfterEveryStatusPageWasRead()
        {
            // The 25 extra statuses come first in the store and take ids 1 to 25. This pushes
            // every supported name further back, so name lookups have to read past the first
            // status page.
            using (var standIn = new StandIn(extraStatuses: 25))
            {
                var client = new OrdersClient(new Uri(standIn.BaseAddress), standIn.Token());
                var queries = new List<string>();
                // DataSerialized hands over each serialized query, which is how the test sees
                // which status pages were requested.
                client.DataSerialized += (sender, e) => queries.Add(e.Data);

                Assert.Equal(200, client.ChangeStatusEnviado(1001).GetAwaiter().GetResult().StatusCode);
                // A name found on no status page fails with ApplicationException. The recorded
                // page=2 query shows that the paging went on before the refusal.
                var unknown = Assert.ThrowsAsync<ApplicationException>(() => client.ChangeStatus(1001, "EXTRAVIADO")).GetAwaiter().GetResult();

                Assert.Equal("Status com nome EXTRAVIADO não possui Identidade no Backend.", unknown.Message);
                Assert.Contains(queries, q => q.Contains("page=2"));
            }
        }

        [Fact]
        public void AddNFeNeedsARequestAndKeepsAFailedOnePending()
        {
            using (var standIn = new StandIn())
            {
                var orders = standIn.Orders();
                // Without a pending request, both AddNFe and AddNfeXmlDanfe throw
                // ApplicationException and set ErrorCode to E_EXCEPTION.
                var noRequest = Assert.Throws<ApplicationException>(() => orders.AddNFe(1001));
                Assert.Equal("Antes é necessário criar a requisição através de [CreateNfeRequest]", noRequest.Message);
                Assert.Equal(Orders.E_EXCEPTION, orders.ErrorCode);
                Assert.Throws<ApplicationException>(() => orders.AddNfeXmlDanfe("<nfe/>"));

                // The request is created here with an empty last argument, which AddNFe still
                // accepts further down.
                orders.CreateNfeRequest(new DateTime(2026, 12, 5), "123", "1", 10.50m, "3526", "");
                // A 404 from the server does not use up the pending request, so the same request
                // then succeeds for 1001.
                Assert.Throws<UnexpectedHttpStatusException>(() => orders.AddNFe(9999));
                Assert.Equal(404, orders.ErrorCode);
                Assert.Equal(201, orders.AddNFe(1001).Code);
                // A request that was sent is used up, so a further AddNFe throws.
                Assert.Throws<ApplicationException>(() => orders.AddNFe(1001));
            }
        }
    }
}
