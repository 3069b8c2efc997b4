/*
 * COM-registered wrapper that uploads a file for a given cnpj through MediaHosting.ImageUploader
 * and copies the outcome into flat properties a COM caller can read. Upload blocks until the post
 * finishes, and every call first clears all properties so nothing from an earlier upload remains.
 */
namespace Dalledex.TrayApiClient.v100VBA
{
    [System.Runtime.InteropServices.ProgId("ZaltaroTrayApiClient.ImageUploader")]
    public class ImageUploader
    {
        private void ResetState()
        {
            this.HttpStatusMessage = string.Empty;
            this.HttpStatusCode = 0;
            this.Succeeded = false;
            this.Location = string.Empty;
            this.FileName = string.Empty;
            this.FileLength = 0;
            this.MimeType = string.Empty;
        }

        public void Upload(string cnpj, string fileName)
        {
            ResetState();

            var client = new MediaHosting.ImageUploader(cnpj);
            // Blocks the calling thread until the async post completes; exceptions are not caught
            // here and reach the caller with the properties still reset.
            var response = client.PostAsync(fileName).ConfigureAwait(false).GetAwaiter().GetResult();
            // A null response leaves the reset values: Succeeded false, status 0 and empty
            // strings.
            if (response != null)
            {
                this.HttpStatusMessage = response.HttpStatusMessage;
                this.HttpStatusCode = response.HttpStatusCode;
                this.Succeeded = response.Succeeded;
                this.FileName = response.Filename;
                this.FileLength = response.Length;
                this.MimeType = response.MimeType;
                if (response.Uris != null)
                {
                    // The setting chooses between the GetOnce and Get links; when Uris is null,
                    // Location stays empty.
                    if (DalledexTrayApiClientSettings.MediaHostingSettings.UseEphemeralGet)
                        this.Location = response.Uris.GetOnce;
                    else
                        this.Location = response.Uris.Get;
                }
            }
        }

        public int HttpStatusCode { get; set; }

        public bool Succeeded { get; set; }

        public string HttpStatusMessage { get; set; } = string.Empty;

        public string Location { get; set; } = string.Empty;

        public string FileName { get; set; } = string.Empty;

        public long FileLength { get; set; } = 0;

        public string MimeType { get; set; } = string.Empty;
    }
}
