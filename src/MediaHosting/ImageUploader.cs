/*
 * Uploads a local image file as multipart form data to a media-hosting service and parses the JSON
 * reply into a MediaUploadPostResponse. The constructor copies the base address, endpoint and
 * bearer from the static settings and builds a service path for one key. PostAsync then creates a
 * fresh HttpClient for each call and adds the bearer only when it is non-blank. It posts the file
 * and copies the HTTP status into the parsed result.
 */
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Net.Http;
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.IO;
using System.Security.Policy;


namespace Dalledex.TrayApiClient.MediaHosting
{
    public class ImageUploader
    {
        private string bearer;

        private Uri BaseAddress { get; set; }

        private string ServicePath { get; set; }

        private string SanitizeUriPath(string uriPath)
        {
            // Turns backslashes into slashes and forces exactly one trailing slash. For example,
            // "Image\" becomes "Image/", and "Image//" also becomes "Image/".
            return uriPath.Replace('\\', '/').TrimEnd('/') + "/";
        }

        private string SanitizeKey(string key)
        {
            // Splits on every character that is invalid in a file name and rejoins with
            // underscores, so "a/b" becomes "a_b" and "a//b" becomes "a__b".
            return string.Join("_", key.Split(Path.GetInvalidFileNameChars()));
        }

        public ImageUploader(string key)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));

            BaseAddress = new Uri(DalledexTrayApiClientSettings.MediaHostingSettings.BaseAddress);

            // With Endpoint "Image/" and key "x" this gives "Image/x/". An empty key would give
            // "Image//", which the Replace collapses to "Image/". The path has no leading slash,
            // so it is appended to BaseAddress's path.
            ServicePath = (SanitizeUriPath(DalledexTrayApiClientSettings.MediaHostingSettings.Endpoint) + SanitizeKey(key) + "/").Replace("//", "/");

            bearer =  DalledexTrayApiClientSettings.MediaHostingSettings.Bearer;

        }

        public async Task<MediaUploadPostResponse> PostAsync(string imagePath)
        {
            if (imagePath == null) throw new ArgumentNullException(nameof(imagePath));

            var file = new FileInfo(imagePath);
            if (!file.Exists)
                throw new FileNotFoundException("Arquivo não encontrado: " + file.FullName);

            using var httpClient = new HttpClient();
            httpClient.BaseAddress = BaseAddress;
            if (!string.IsNullOrWhiteSpace(bearer))
            {
                httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + bearer);
            }

            // Disposing the form disposes its parts, and with them the file's stream.
            using var content = new MultipartFormDataContent();
            // The form carries two parts named file: this text part first, then the stream part
            // added below.
            HttpContent fileContent = new StringContent("file");
            content.Add(fileContent, "file");

            fileContent = new StreamContent(file.OpenRead());
            fileContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
            {
                Name = "file",
                FileName = file.Name
            };

            content.Add(fileContent);

            using HttpResponseMessage response = await httpClient.PostAsync(ServicePath, content).ConfigureAwait(false);
            var data = response.Content.ReadAsStringAsync().Result;

            if (response == null) return null;

            // The status and reason are copied only when deserialization yields an object; a null
            // result is returned without them.
            var mediaUploadPostResponse = JsonConvert.DeserializeObject<MediaUploadPostResponse>(data);
            if (mediaUploadPostResponse != null)
            {
                mediaUploadPostResponse.HttpStatusCode = (int)response.StatusCode;
                mediaUploadPostResponse.HttpStatusMessage = response.ReasonPhrase;
            }

            return mediaUploadPostResponse;
        }
    }
}
