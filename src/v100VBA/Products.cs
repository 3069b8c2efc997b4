/*
 * COM-registered wrapper over ProductsClient that turns its async calls into blocking ones and
 * reports the outcome through error properties. Initialize builds the client and subscribes to
 * DataSerialized, so each request's body text lands in _lastSerializedBody while the call runs.
 * Every operation calls ResetState first, which also checks initialization, then sends; on failure
 * it records a code and message and attaches that body text to the exception. HTTP status failures
 * are rethrown with RequestBody set, and others are wrapped in RequestException.
 */
using Dalledex.TrayApiClient.v100;
using Clients = Dalledex.TrayApiClient.v100.Clients;
using Models = Dalledex.TrayApiClient.v100.Models;

namespace Dalledex.TrayApiClient.v100VBA
{
    [System.Runtime.InteropServices.ProgId("ZaltaroTrayApiClient.ProductsClient")]
    public class Products
    {
        public const int E_EXCEPTION = 0x200;
        public const int E_UNEXPECTED_ACTION_EXCEPTION = 0x800;

        /// <summary>
        /// Filled by Client_DataSerialized during a request and cleared by ResetState, so it holds
        /// the current call's body, or null if the call failed before serializing.
        /// </summary>
        private string _lastSerializedBody;

        public int ErrorCode { get; private set; }

        public string ErrorMessage { get; private set; } = string.Empty;

        /// <summary>
        /// Response content from an UnexpectedHttpStatusException when it had any; otherwise empty.
        /// </summary>
        public string ErrorContent { get; private set; } = string.Empty;

        public string LastRequestBody
        {
            get
            {
                return this._lastSerializedBody;
            }
        }

        public Clients.ProductsClient Client { get; set; }

        public bool WasInitialized { get; private set; }

        public void Initialize(string baseAddress, string accessToken)
        {
            // Null or empty inputs throw ArgumentException before any client is built, leaving
            // WasInitialized false.
            if (string.IsNullOrEmpty(baseAddress))
                throw new System.ArgumentException("Nenhum Endereço Base fornecido.");

            if (string.IsNullOrEmpty(accessToken))
                throw new System.ArgumentException("Nenhum Token de Acesso fornecido.");

            this.Client = new Clients.ProductsClient(new System.Uri(baseAddress), accessToken);
            // This subscription is what fills LastRequestBody; a Client assigned later through the
            // property setter has no handler attached here.
            this.Client.DataSerialized += Client_DataSerialized;
            this.WasInitialized = true;
        }

        private void Client_DataSerialized(object sender, Clients.BaseClient.DataSerializedEventArgs e)
        {
            this._lastSerializedBody = e.Data;
        }

        /// <summary>
        /// Clears what an earlier call left, so every property describes the current call only.
        /// </summary>
        private void ResetState()
        {
            CheckInitialization();

            this.ErrorCode = 0;
            this.ErrorMessage = string.Empty;
            this.ErrorContent = string.Empty;
            // Cleared before the request so a body from an earlier call is never attached to this
            // call's error.
            this._lastSerializedBody = null;
        }

        private void CheckInitialization()
        {
            if (!this.WasInitialized)
                throw new System.Exception("Cliente não inicializado.");
        }

        public Models.Products.ProductsPostRequest CreateAddProductRequest()
        {
            return new Models.Products.ProductsPostRequest();
        }

        public Models.Products.ProductsPutRequest CreateChangeProductRequest()
        {
            return new Models.Products.ProductsPutRequest();
        }

        public Models.Products.ProductsPutResponse ChangeStock(int id, decimal stock)
        {
            try
            {
                // Called inside the try, so an uninitialized client ends up in the general catch
                // and is wrapped in RequestException with a null body.
                ResetState();

                return Client.ChangeStockAsync(id, stock)
                    .ConfigureAwait(false).GetAwaiter().GetResult().BodyObject;
            }
            catch (UnexpectedHttpStatusException ex)
            {
                // ErrorCode becomes the HTTP status, and the body captured during this call is
                // copied onto the exception before it is rethrown.
                this.ErrorCode = ex.StatusCode;
                this.ErrorMessage = ex.Message;
                ex.RequestBody = this.LastRequestBody;
                if (ex.Content != null)
                    this.ErrorContent = ex.Content;

                throw ex;
            }
            catch (System.Exception ex)
            {
                // Failures that are not HTTP status errors get E_EXCEPTION and are wrapped so the
                // caller still receives the request body.
                this.ErrorCode = E_EXCEPTION;
                this.ErrorMessage = ex.Message;

                throw new RequestException(this.LastRequestBody, ex);
            }
        }

        public Models.Products.ProductsPostResponse AddProduct(string json)
        {
            try
            {
                ResetState();

                // A null json throws ArgumentNullException in ProductsClient before anything is
                // serialized, so the wrapped exception carries a null body.
                return Client.PostAsync(json)
                    .ConfigureAwait(false).GetAwaiter().GetResult().BodyObject;
            }
            catch (UnexpectedHttpStatusException ex)
            {
                this.ErrorCode = ex.StatusCode;
                this.ErrorMessage = ex.Message;
                ex.RequestBody = this.LastRequestBody;
                if (ex.Content != null)
                    this.ErrorContent = ex.Content;

                throw ex;
            }
            catch (System.Exception ex)
            {
                this.ErrorCode = E_EXCEPTION;
                this.ErrorMessage = ex.Message;

                throw new RequestException(this.LastRequestBody, ex);
            }
        }

        public Models.Products.ProductsPutResponse ChangeProduct(int productId, string json)
        {
            try
            {
                ResetState();

                // The id selects products/{id}; as with AddProduct, a null json fails before
                // serialization.
                return Client.PutAsync(productId, json)
                    .ConfigureAwait(false).GetAwaiter().GetResult().BodyObject;
            }
            catch (UnexpectedHttpStatusException ex)
            {
                this.ErrorCode = ex.StatusCode;
                this.ErrorMessage = ex.Message;
                ex.RequestBody = this.LastRequestBody;
                if (ex.Content != null)
                    this.ErrorContent = ex.Content;

                throw ex;
            }
            catch (System.Exception ex)
            {
                this.ErrorCode = E_EXCEPTION;
                this.ErrorMessage = ex.Message;
                throw new RequestException(this.LastRequestBody, ex);
            }
        }

        public Models.Products.ProductsVariantsPostResponse AddProductVariant(Models.Products.ProductsVariantsPostRequest request)
        {
            try
            {
                ResetState();

                // A null request throws in PostVariantsAsync before serialization, leaving
                // LastRequestBody null in the resulting RequestException.
                return Client.PostVariantsAsync(request)
                    .ConfigureAwait(false).GetAwaiter().GetResult().BodyObject;
            }
            catch (UnexpectedHttpStatusException ex)
            {
                this.ErrorCode = ex.StatusCode;
                this.ErrorMessage = ex.Message;
                ex.RequestBody = this.LastRequestBody;
                if (ex.Content != null)
                    this.ErrorContent = ex.Content;

                throw ex;
            }
            catch (System.Exception ex)
            {
                this.ErrorCode = E_EXCEPTION;
                this.ErrorMessage = ex.Message;

                throw new RequestException(this.LastRequestBody, ex);
            }
        }

        public Models.Products.ProductsVariantsPutResponse ChangeProductVariant(int productId, Models.Products.ProductsVariantsPutRequest request)
        {
            try
            {
                ResetState();

                // productId is passed as the id that PutVariantsAsync places after variants/ in
                // the path.
                return Client.PutVariantsAsync(productId, request)
                    .ConfigureAwait(false).GetAwaiter().GetResult().BodyObject;
            }
            catch (UnexpectedHttpStatusException ex)
            {
                this.ErrorCode = ex.StatusCode;
                this.ErrorMessage = ex.Message;
                ex.RequestBody = this.LastRequestBody;
                if (ex.Content != null)
                    this.ErrorContent = ex.Content;

                throw ex;
            }
            catch (System.Exception ex)
            {
                this.ErrorCode = E_EXCEPTION;
                this.ErrorMessage = ex.Message;
                throw new RequestException(this.LastRequestBody, ex);
            }
        }
    }
}
