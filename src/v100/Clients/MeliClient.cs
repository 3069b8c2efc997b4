/*
 * Wraps the meli endpoint with one call: GetTrackingLabelsAsync puts the given order list into a
 * MeliTrackingLabelsGetRequest and sends it as a GET under the tracking_labels path.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Dalledex.TrayApiClient.v100.Models;
using Dalledex.TrayApiClient.v100.Models.Meli;

namespace Dalledex.TrayApiClient.v100.Clients
{
    public class MeliClient : BaseClient
    {
        public const string ENDPOINT_NAME = "meli/";

        public MeliClient(Uri baseAddress, string accessToken) : base(baseAddress, ENDPOINT_NAME, accessToken)
        {
        }

        public MeliClient(Uri baseAddress) : base(baseAddress, ENDPOINT_NAME)
        {
        }

        Dictionary<string, int> StatusesIds = new Dictionary<string, int>();

        public async Task<ClientResponse<MeliTrackingLabelsGetResponse>> GetTrackingLabelsAsync(List<string> orders)
        {
            MeliTrackingLabelsGetRequest request = new MeliTrackingLabelsGetRequest();
            // The caller's list replaces the request's empty default list. No type method is
            // called, so the query always asks for the pdf default.
            request.Orders = orders;

            return await GetAsync<MeliTrackingLabelsGetResponse>(ServicePath("tracking_labels"), request).ConfigureAwait(false);
        }
    }
}
