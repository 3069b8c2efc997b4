/*
 * JSON model for the token generation reply. It has the same code, message, token and expiry
 * fields as AuthAtualizarResponse, plus the activation date and store id, each mapped from its
 * snake_case key. Absent keys leave 0, null or DateTime.MinValue.
 */
using Newtonsoft.Json;
using System;

namespace Dalledex.TrayApiClient.v100.Models.Auth
{
    public class AuthGerarResponse
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "access_token")]
        public string AccessToken { get; set; }

        [JsonProperty(PropertyName = "refresh_token")]
        public string RefreshToken { get; set; }

        [JsonProperty(PropertyName = "date_expiration_access_token")]
        public DateTime DateExpirationAccessToken { get; set; }

        [JsonProperty(PropertyName = "date_expiration_refresh_token")]
        public DateTime DateExpirationRefreshToken { get; set; }

        [JsonProperty(PropertyName = "date_activated")]
        public DateTime DateActivated { get; set; }

        [JsonProperty(PropertyName = "store_id")]
        public int StoreId { get; set; }
    }
}
