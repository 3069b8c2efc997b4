/*
 * Holds the media host's JSON reply to an upload, plus the HTTP status and reason that
 * ImageUploader fills in after parsing.
 */
namespace Dalledex.TrayApiClient.MediaHosting
{
    public class MediaUploadPostResponse
    {
        public int HttpStatusCode { get; set; }
        public string HttpStatusMessage { get; set; }
        /// <summary>
        /// Only 201 counts as success, so a 200 reply yields false.
        /// </summary>
        public bool Succeeded => HttpStatusCode == 201;

        public string Filename { get; set; }
        public long Length { get; set; }
        public string MimeType { get; set; }

        public UrisInfo Uris { get; set; } = new UrisInfo();
        public class UrisInfo
        {
            public string Get { get; set; }
            public string GetOnce { get; set; }
        }
    }
}
