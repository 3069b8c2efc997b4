/*
 * Exposes OrdersClient to COM callers as blocking methods that list orders, fetch one order,
 * change an order's status and attach invoice data. Initialize builds the client from a base
 * address and access token and must come before any request. Each request method clears the
 * previous error, waits on the client call and returns the parsed body. On failure it records an
 * error code and message and rethrows. Invoice submission is stateful: CreateNfeRequest starts a
 * pending request, AddNfeXmlDanfe and AddNfeProductCfop extend it, and AddNFe sends it, clearing
 * it only when the call returns.
 */
using System;
using System.Runtime.InteropServices;
using Dalledex.TrayApiClient.v100.Clients;
using Dalledex.TrayApiClient.v100.Models.Orders;

namespace Dalledex.TrayApiClient.v100VBA
{
    [ProgId("ZaltaroTrayApiClient.OrdersClient")]
    public class Orders
    {
        /// <summary>
        /// Stored in ErrorCode for any failure that is not an UnexpectedHttpStatusException.
        /// </summary>
        public const int E_EXCEPTION = 512;
        public const int E_UNEXPECTED_ACTION_EXCEPTION = 2048;

        /// <summary>
        /// Zero after a successful request; otherwise the HTTP status carried by the exception, or
        /// E_EXCEPTION.
        /// </summary>
        public int ErrorCode { get; private set; }

        public string ErrorMessage { get; private set; } = string.Empty;

        public OrdersClient Client { get; set; }

        public bool WasInitialized { get; private set; }

        /// <summary>
        /// The pending invoice request shared by the Nfe methods. It is null until CreateNfeRequest
        /// runs and is set back to null only after AddNFe's client call returns.
        /// </summary>
        private OrdersInvoicesPostRequest _nfeRequest;

        public void Initialize(string baseAddress, string accessToken)
        {
            if (string.IsNullOrEmpty(baseAddress))
                throw new ArgumentException("Nenhum Endereço Base fornecido.");
            if (string.IsNullOrEmpty(accessToken))
                throw new ArgumentException("Nenhum Token de Acesso fornecido.");

            // An invalid absolute URI makes the Uri constructor throw, so WasInitialized stays
            // false and later requests fail in ResetState.
            Client = new OrdersClient(new Uri(baseAddress), accessToken);
            WasInitialized = true;
        }

        private void ResetState()
        {
            // This is called inside each request's try block, so an uninitialized call is caught
            // by the general handler and records E_EXCEPTION with the not-initialized message.
            CheckInitialization();
            ErrorCode = 0;
            ErrorMessage = string.Empty;
        }

        private void CheckInitialization()
        {
            if (!WasInitialized)
                throw new Exception("Cliente não inicializado.");
        }

        /// <summary>
        /// Fetches one page of orders in ascending id order, with 50 orders per page, for any point
        /// of sale and only for the status given below.
        /// </summary>
        public OrdersListagemGetResponse TodosPedidosML(int page)
        {
            try
            {
                ResetState();

                OrdersListagemGetRequest.RequestFilters filters = new OrdersListagemGetRequest.RequestFilters();
                filters.SetPointSale(OrdersListagemGetRequest.RequestFilters.SupportedPointSales._Any);
                filters.SetSort("id", OrdersListagemGetRequest.RequestFilters.SortModes.Asc);
                // The page size is fixed at 50, and page goes to SetLimit unchecked, so zero or
                // negative values reach the filter code unchanged.
                filters.SetLimit(50, page);
                // The status text is sent as written, including its trailing %.
                filters.Status = "A ENVIAR%";

                // GetResult blocks until the response arrives and rethrows the task's own
                // exception, which the handlers below classify.
                return Client.GetAsync(filters).GetAwaiter().GetResult().BodyObject;
            }
            catch (Dalledex.TrayApiClient.v100.UnexpectedHttpStatusException ex)
            {
                // An UnexpectedHttpStatusException keeps its HTTP status, such as 404, as
                // ErrorCode. C# requires this catch to come before the general one.
                ErrorCode = ex.StatusCode;
                ErrorMessage = ex.Message;
                throw ex;
            }
            catch (Exception ex)
            {
                // Every other failure, including the not-initialized exception from ResetState, is
                // recorded as 512.
                ErrorCode = E_EXCEPTION;
                ErrorMessage = ex.Message;
                throw ex;
            }
        }

        public OrdersDadosCompletoGetResponse PedidoPorId(int id)
        {
            try
            {
                ResetState();
                // GetComplete asks for the full order data for one id; the id is passed through
                // without any range check.
                return Client.GetComplete(id).GetAwaiter().GetResult().BodyObject;
            }
            catch (Dalledex.TrayApiClient.v100.UnexpectedHttpStatusException ex)
            {
                ErrorCode = ex.StatusCode;
                ErrorMessage = ex.Message;
                throw ex;
            }
            catch (Exception ex)
            {
                ErrorCode = E_EXCEPTION;
                ErrorMessage = ex.Message;
                throw ex;
            }
        }

        /// <summary>
        /// The ChangeStatus methods differ only in which client method they call. The client method
        /// picks the target status, and the id is not validated here.
        /// </summary>
        public OrdersPutResponse ChangeStatusAEnviar(int id)
        {
            try
            {
                // Clearing first means a successful call leaves ErrorCode at 0 even if the
                // previous call failed.
                ResetState();
                return Client.ChangeStatusAEnviar(id).GetAwaiter().GetResult().BodyObject;
            }
            catch (Dalledex.TrayApiClient.v100.UnexpectedHttpStatusException ex)
            {
                ErrorCode = ex.StatusCode;
                ErrorMessage = ex.Message;
                throw ex;
            }
            catch (Exception ex)
            {
                ErrorCode = E_EXCEPTION;
                ErrorMessage = ex.Message;
                throw ex;
            }
        }

        public OrdersPutResponse ChangeStatusAguardandoEnvio(int id)
        {
            try
            {
                ResetState();
                // Like the other status changes, this returns the client's parsed
                // OrdersPutResponse and performs no retry.
                return Client.ChangeStatusAguardandoEnvio(id).GetAwaiter().GetResult().BodyObject;
            }
            catch (Dalledex.TrayApiClient.v100.UnexpectedHttpStatusException ex)
            {
                ErrorCode = ex.StatusCode;
                ErrorMessage = ex.Message;
                throw ex;
            }
            catch (Exception ex)
            {
                ErrorCode = E_EXCEPTION;
                ErrorMessage = ex.Message;
                throw ex;
            }
        }

        public OrdersPutResponse ChangeStatusAguardandoPagamento(int id)
        {
            try
            {
                ResetState();
                return Client.ChangeStatusAguardandoPagamento(id).GetAwaiter().GetResult().BodyObject;
            }
            catch (Dalledex.TrayApiClient.v100.UnexpectedHttpStatusException ex)
            {
                ErrorCode = ex.StatusCode;
                ErrorMessage = ex.Message;
                throw ex;
            }
            catch (Exception ex)
            {
                ErrorCode = E_EXCEPTION;
                ErrorMessage = ex.Message;
                throw ex;
            }
        }

        public OrdersPutResponse ChangeStatusCancelado(int id)
        {
            try
            {
                ResetState();
                // A failed cancellation records its error exactly like the other ChangeStatus
                // methods, so callers check ErrorCode the same way for each status.
                return Client.ChangeStatusCancelado(id).GetAwaiter().GetResult().BodyObject;
            }
            catch (Dalledex.TrayApiClient.v100.UnexpectedHttpStatusException ex)
            {
                ErrorCode = ex.StatusCode;
                ErrorMessage = ex.Message;
                throw ex;
            }
            catch (Exception ex)
            {
                ErrorCode = E_EXCEPTION;
                ErrorMessage = ex.Message;
                throw ex;
            }
        }

        public OrdersPutResponse ChangeStatusCanceladoAut(int id)
        {
            try
            {
                ResetState();
                return Client.ChangeStatusCanceladoAut(id).GetAwaiter().GetResult().BodyObject;
            }
            catch (Dalledex.TrayApiClient.v100.UnexpectedHttpStatusException ex)
            {
                ErrorCode = ex.StatusCode;
                ErrorMessage = ex.Message;
                throw ex;
            }
            catch (Exception ex)
            {
                ErrorCode = E_EXCEPTION;
                ErrorMessage = ex.Message;
                throw ex;
            }
        }

        public OrdersPutResponse ChangeStatusEnviado(int id)
        {
            try
            {
                ResetState();
                // Success is judged only by the absence of an exception; the returned body is not
                // inspected here.
                return Client.ChangeStatusEnviado(id).GetAwaiter().GetResult().BodyObject;
            }
            catch (Dalledex.TrayApiClient.v100.UnexpectedHttpStatusException ex)
            {
                ErrorCode = ex.StatusCode;
                ErrorMessage = ex.Message;
                throw ex;
            }
            catch (Exception ex)
            {
                ErrorCode = E_EXCEPTION;
                ErrorMessage = ex.Message;
                throw ex;
            }
        }

        public OrdersPutResponse ChangeStatusFinalizado(int id)
        {
            try
            {
                ResetState();
                return Client.ChangeStatusFinalizado(id).GetAwaiter().GetResult().BodyObject;
            }
            catch (Dalledex.TrayApiClient.v100.UnexpectedHttpStatusException ex)
            {
                ErrorCode = ex.StatusCode;
                ErrorMessage = ex.Message;
                throw ex;
            }
            catch (Exception ex)
            {
                ErrorCode = E_EXCEPTION;
                ErrorMessage = ex.Message;
                throw ex;
            }
        }

        public OrdersPutResponse ChangeStatusPendente(int id)
        {
            try
            {
                ResetState();
                // The order's current status is not checked first, so the client decides whether
                // this change is allowed.
                return Client.ChangeStatusPendente(id).GetAwaiter().GetResult().BodyObject;
            }
            catch (Dalledex.TrayApiClient.v100.UnexpectedHttpStatusException ex)
            {
                ErrorCode = ex.StatusCode;
                ErrorMessage = ex.Message;
                throw ex;
            }
            catch (Exception ex)
            {
                ErrorCode = E_EXCEPTION;
                ErrorMessage = ex.Message;
                throw ex;
            }
        }

        public OrdersPutResponse ChangeStatusProblemasNaEntrega(int id)
        {
            try
            {
                ResetState();
                // Problems raised by the client surface through the same two handlers, with the
                // HTTP status preferred over 512.
                return Client.ChangeStatusProblemasNaEntrega(id).GetAwaiter().GetResult().BodyObject;
            }
            catch (Dalledex.TrayApiClient.v100.UnexpectedHttpStatusException ex)
            {
                ErrorCode = ex.StatusCode;
                ErrorMessage = ex.Message;
                throw ex;
            }
            catch (Exception ex)
            {
                ErrorCode = E_EXCEPTION;
                ErrorMessage = ex.Message;
                throw ex;
            }
        }

        /// <summary>
        /// Starts a new pending invoice request and replaces any earlier one that was never sent,
        /// which discards its DANFE XML and product entries. It calls neither ResetState nor
        /// CheckInitialization, so it works before Initialize and never changes ErrorCode.
        /// </summary>
        public void CreateNfeRequest(DateTime issueDate, string number, string serie, decimal value, string key, string link)
        {
            // Only the string arguments are checked; issueDate and value are accepted as given,
            // including a zero or negative value.
            if (number == null) throw new ArgumentNullException(nameof(number));
            if (serie == null) throw new ArgumentNullException(nameof(serie));
            if (key == null) throw new ArgumentNullException(nameof(key));
            if (link == null) throw new ArgumentNullException(nameof(link));

            _nfeRequest = new OrdersInvoicesPostRequest()
            {
                IssueDate = issueDate,
                Number = number,
                Serie = serie,
                Value = value,
                Key = key,
                Link = link
            };
        }

        public void AddNfeXmlDanfe(string xmlDanfe)
        {
            // This check runs outside any try block, so calling in the wrong order throws without
            // recording an error.
            if (_nfeRequest == null) throw new ApplicationException("Antes é necessário invocar [CreateNfeRequest]");
            if (xmlDanfe == null) throw new ArgumentNullException(nameof(xmlDanfe));

            // A second call overwrites the XML set by the first.
            _nfeRequest.XmlDanfe = xmlDanfe;
        }

        public void AddNfeProductCfop(int productId, int variationId, string cfop)
        {
            if (_nfeRequest == null) throw new ApplicationException("Antes é necessário invocar [CreateNfeRequest]");
            if (cfop == null) throw new ArgumentNullException(nameof(cfop));

            // The request stays pending, so more product entries can be added before AddNFe sends
            // it.
            _nfeRequest.AddProductCfop(productId, variationId, cfop);
        }

        public OrdersInvoicesPostResponse AddNFe(int pedidoId)
        {
            try
            {
                // Unlike the checks in the Add methods, this one is inside the try, so a missing
                // request records E_EXCEPTION and its message.
                if (_nfeRequest == null)
                    throw new ApplicationException("Antes é necessário criar a requisição através de [CreateNfeRequest]");

                ResetState();

                var response = Client.PostInvoiceAsync(pedidoId, _nfeRequest).GetAwaiter().GetResult();
                // The request is cleared only after the call returns. If the call throws, the
                // pending request survives, so AddNFe can be retried with the same data.
                _nfeRequest = null;
                return response.BodyObject;
            }
            catch (Dalledex.TrayApiClient.v100.UnexpectedHttpStatusException ex)
            {
                ErrorCode = ex.StatusCode;
                ErrorMessage = ex.Message;
                throw ex;
            }
            catch (Exception ex)
            {
                ErrorCode = E_EXCEPTION;
                ErrorMessage = ex.Message;
                throw ex;
            }
        }
    }
}
