/*
 * JSON model for the tracking-label reply: a Code value and the print_url string.
 */
using Newtonsoft.Json;

namespace Dalledex.TrayApiClient.v100.Models.Meli
{
    public class MeliTrackingLabelsGetResponse
    {
        [JsonProperty("Code")]
        public int Code { get; set; }

        [JsonProperty("print_url")]
        public string PrintUrl { get; set; }
    }
}
