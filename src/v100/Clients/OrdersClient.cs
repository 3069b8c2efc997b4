/*
 * Wraps the orders endpoint: listing orders by paging or by a full filter set, fetching one
 * order's complete data, reading the status list, changing an order's status and posting an
 * invoice. Only ChangeStatus, which the named wrappers call, reads and fills the per-instance
 * StatusesIds cache. On a cache miss it loads status pages until the name resolves to a backend
 * id, then sends that id in a PUT. The other calls build a request model and pass it, with a path
 * from ServicePath, to the base GetAsync, PostAsync or PutAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dalledex.TrayApiClient.v100.Models.Orders;

namespace Dalledex.TrayApiClient.v100.Clients
{
    public class OrdersClient : BaseClient
    {
        public const string ENDPOINT_NAME = "orders/";

        public OrdersClient(Uri baseAddress, string accessToken) : base(baseAddress, ENDPOINT_NAME, accessToken)
        {
        }

        public OrdersClient(Uri baseAddress) : base(baseAddress, ENDPOINT_NAME)
        {
        }

        /// <summary>
        /// Maps each status name to its backend id and is kept for the client's lifetime. The
        /// default comparer is ordinal and case-sensitive, so "enviado" does not match "ENVIADO".
        /// </summary>
        Dictionary<string, int> StatusesIds = new Dictionary<string, int>();


        public async Task<ClientResponse<OrdersListagemGetResponse>> GetAsync(int limit, int page)
        {
            OrdersListagemGetRequest request = new OrdersListagemGetRequest();
            // A negative limit or page is clamped to 0 rather than reaching SetLimit, which throws
            // on negatives. RequestFilters.GetQuery then leaves the zero value out, so
            // GetAsync(-5, 2) sends only page=2.
            request.Filters.SetLimit(Math.Max(limit, 0), Math.Max(page, 0));

            return await GetAsync<OrdersListagemGetResponse>(ServicePath(), request).ConfigureAwait(false);
        }

        public async Task<ClientResponse<OrdersListagemGetResponse>> GetAsync(OrdersListagemGetRequest.RequestFilters filters)
        {
            OrdersListagemGetRequest request = new OrdersListagemGetRequest();
            request.Filters = filters;

            return await GetAsync<OrdersListagemGetResponse>(ServicePath(), request).ConfigureAwait(false);
        }

        /// <summary>
        /// Builds the path "{id}/complete" under the orders endpoint; for example, id 42 gives
        /// "42/complete".
        /// </summary>
        public async Task<ClientResponse<OrdersDadosCompletoGetResponse>> GetComplete(int id)
        {
            // The query overload, with no query of its own, is the one that sends the access token.
            return await GetAsync<OrdersDadosCompletoGetResponse>(ServicePath($"{id}/complete"), (IUriQuery)null).ConfigureAwait(false);
        }


        public async Task<ClientResponse<OrderStatusesGetResponse>> GetStatusesAsync(int limit, int page)
        {
            OrderStatusesGetRequest request = new OrderStatusesGetRequest();
            request.Filters.SetLimit(limit, page);

            return await GetAsync<OrderStatusesGetResponse>(ServicePath("statuses"), request).ConfigureAwait(false);
        }

        public async Task<ClientResponse<OrdersPutResponse>> ChangeStatus(int id, string status)
        {
            if (status == null)
            {
                throw new ArgumentNullException(nameof(status));
            }

            // Loading happens only on a cache miss. A name the backend lacks therefore reloads
            // every status page on each call before the exception below.
            if(!this.StatusesIds.ContainsKey(status))
            {
                // Statuses are read 30 per page, starting at page 1. Page 1 also supplies
                // Paging.Total, from which the number of remaining pages is derived.
                int limit = 30;
                int page = 1;
                var response = GetStatusesAsync(limit, page).GetAwaiter().GetResult();
                // If page 1 does not return 200, nothing is loaded and the check further down
                // throws.
                if (response.StatusCode == 200)
                {
                    page++;

                    if (response.HasBodyObject)
                    {
                        response.BodyObject.OrderStatuses.ForEach(x =>
                        {
                            // The indexer is used instead of Add, so a name repeated across
                            // entries keeps the last id seen instead of throwing.
                            this.StatusesIds[x.OrderStatus.Status] = x.OrderStatus.Id;
                        });
                    }

                    //Faz a baixa de 30 em 30
                    int totalPages = response.HasBodyObject ? (int)Math.Ceiling((decimal)response.BodyObject.Paging.Total / limit) : 0;

                    // totalPages is Paging.Total divided by 30, rounded up. Total 65 gives
                    // ceil(2.17) = 3, so pages 2 and 3 are fetched. A Total of 30 or less gives 1
                    // or 0 and skips the loop.
                    while(page <= totalPages)
                    {
                        response = GetStatusesAsync(limit, page).GetAwaiter().GetResult();

                        // The first failed or bodyless page stops loading. Names already read stay
                        // cached and can still resolve.
                        if(response.StatusCode != 200 || !response.HasBodyObject)
                        {
                            break;
                        }

                        if (response.HasBodyObject)
                        {
                            response.BodyObject.OrderStatuses.ForEach(x =>
                            {
                                this.StatusesIds[x.OrderStatus.Status] = x.OrderStatus.Id;
                            });
                        }

                        page++;
                    }
                } 
            }

            // This is reached on a miss after loading, or when page 1 failed. The name has no id,
            // so an ApplicationException naming the status is thrown.
            if (!this.StatusesIds.ContainsKey(status))
            {
                throw new ApplicationException($"Status com nome {status} não possui Identidade no Backend.");
            }

            OrdersPutRequest request = new OrdersPutRequest()
            {
                StatusId = this.StatusesIds[status]
            };

            // Sends a PUT to the bare order id path with only StatusId in the body. For example,
            // order 42 and a status cached as 5 send StatusId 5 to "42".
            return await PutAsync<OrdersPutResponse>(ServicePath($"{id}"), request).ConfigureAwait(false);
        }

        /// <summary>
        /// Each wrapper like this one passes one literal status name, which must exactly match a
        /// name in the backend's status list.
        /// </summary>
        public async Task<ClientResponse<OrdersPutResponse>> ChangeStatusAEnviar(int id)
        {
            return await ChangeStatus(id, "A ENVIAR").ConfigureAwait(false);
        }

        public async Task<ClientResponse<OrdersPutResponse>> ChangeStatusAguardandoEnvio(int id)
        {
            return await ChangeStatus(id, "AGUARDANDO ENVIO").ConfigureAwait(false);
        }

        public async Task<ClientResponse<OrdersPutResponse>> ChangeStatusAguardandoPagamento(int id)
        {
            return await ChangeStatus(id, "AGUARDANDO PAGAMENTO").ConfigureAwait(false);
        }

        public async Task<ClientResponse<OrdersPutResponse>> ChangeStatusCancelado(int id)
        {
            return await ChangeStatus(id, "CANCELADO").ConfigureAwait(false);
        }

        public async Task<ClientResponse<OrdersPutResponse>> ChangeStatusCanceladoAut(int id)
        {
            return await ChangeStatus(id, "CANCELADO AUT").ConfigureAwait(false);
        }

        public async Task<ClientResponse<OrdersPutResponse>> ChangeStatusEnviado(int id)
        {
            return await ChangeStatus(id, "ENVIADO").ConfigureAwait(false);
        }

        public async Task<ClientResponse<OrdersPutResponse>> ChangeStatusFinalizado(int id)
        {
            return await ChangeStatus(id, "FINALIZADO").ConfigureAwait(false);
        }

        public async Task<ClientResponse<OrdersPutResponse>> ChangeStatusPendente(int id)
        {
            return await ChangeStatus(id, "PENDENTE").ConfigureAwait(false);
        }

        public async Task<ClientResponse<OrdersPutResponse>> ChangeStatusProblemasNaEntrega(int id)
        {
            return await ChangeStatus(id, "PROBLEMAS NA ENTREGA").ConfigureAwait(false);
        }

        public async Task<ClientResponse<OrdersPutResponse>> ChangeStatusAguardandoColetaML(int id)
        {
            return await ChangeStatus(id, "AGUARDANDO COLETA ML").ConfigureAwait(false);
        }

        public async Task<ClientResponse<OrdersInvoicesPostResponse>> PostInvoiceAsync(int id, OrdersInvoicesPostRequest request)
        {
            if(request == null)
            {
                // The null check runs before any request, so a missing body fails with the
                // parameter name. The invoice is posted to "{id}/invoices".
                throw new ArgumentNullException(nameof(request));
            }

            return await PostAsync<OrdersInvoicesPostResponse>(ServicePath($"{id}/invoices"), request).ConfigureAwait(false);
        }
    }
}
