/*
 * Holds process-wide static settings for media hosting. ImageUploader copies them in its
 * constructor, so a change affects only uploaders created afterwards.
 */
using System.Runtime.InteropServices;

namespace Dalledex.TrayApiClient
{
    [ProgId("ZaltaroTrayApiClient.Settings")]
    public static class DalledexTrayApiClientSettings
    {
        public static class MediaHostingSettings
        {
            public static bool UseEphemeralGet { get; set; }
            public static string BaseAddress = @"https://mediabucket.example/";
            public static string Endpoint = @"Image/";
            public static string Bearer { get; set; } = @"YOUR_MEDIA_HOSTING_BEARER_TOKEN";
        }
    }
}
