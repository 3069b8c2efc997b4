/*
 * Carries a refresh token and renders it as a single escaped refresh_token query parameter.
 */
using System;

namespace Dalledex.TrayApiClient.v100.Models.Auth
{
    public class AuthAtualizarRequest : IUriQuery
    {
        public string RefreshToken { get; set; }

        public string GetQuery()
        {
            return "refresh_token=" + Uri.EscapeDataString(this.RefreshToken);
        }
    }
}
