/*
 * JSON model for the token refresh reply, mapping snake_case keys to properties. Keys missing from
 * the reply leave their properties at default values such as 0, null or DateTime.MinValue.
 */
using Newtonsoft.Json;
using System;

namespace Dalledex.TrayApiClient.v100.Models.Auth
{
    public class AuthAtualizarResponse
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
    }
}
