using System;
using System.IO;
using Xunit;
using Settings = Dalledex.TrayApiClient.DalledexTrayApiClientSettings.MediaHostingSettings;

namespace Dalledex.TrayApiClient.Tests
{
    /// <summary>
    /// The media host settings are global, so every test that sets them stays in this class,
    /// whose tests run one at a time.
    /// </summary>
    public sealed class ImageUploaderTests : IDisposable
    {
        private readonly StandIn standIn = new StandIn();
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");

        public ImageUploaderTests()
        {
            // Seven bytes, so FileLength can be checked as 7. The expected image/png comes from
            // the .png extension of the file name.
            File.WriteAllBytes(file, new byte[] { 137, 80, 78, 71, 1, 2, 3 });
            Settings.BaseAddress = standIn.MediaAddress;
            Settings.Bearer = StandIn.Bearer;
            Settings.UseEphemeralGet = false;
        }

        public void Dispose()
        {
            File.Delete(file);
            standIn.Dispose();
        }

        [Fact]
        public void UploadSendsTheImageUnderTheCompanysKey()
        {
            var uploader = new v100VBA.ImageUploader();
            uploader.Upload("12.345.678/0001-90", file);

            Assert.True(uploader.Succeeded);
            Assert.Equal(201, uploader.HttpStatusCode);
            Assert.Equal(Path.GetFileName(file), uploader.FileName);
            Assert.Equal(7, uploader.FileLength);
            Assert.Equal("image/png", uploader.MimeType);
            // The slash in the key becomes an underscore in the path: "12.345.678/0001-90" gives
            // "Image/12.345.678_0001-90/".
            Assert.Equal(standIn.MediaAddress + "Image/12.345.678_0001-90/" + Path.GetFileName(file), uploader.Location);
            // Opening the file with FileShare.None succeeds only if Upload has released its handle
            // on the file.
            File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();

            // With UseEphemeralGet on, Location is the one-time link, which adds "?once=" to the
            // plain one.
            Settings.UseEphemeralGet = true;
            uploader.Upload("12.345.678/0001-90", file);
            Assert.StartsWith(standIn.MediaAddress + "Image/12.345.678_0001-90/" + Path.GetFileName(file) + "?once=", uploader.Location);
        }

        [Fact]
        public void AnUploadWithTheWrongBearerIsRefused()
        {
            Settings.Bearer = "wrong";
            var uploader = new v100VBA.ImageUploader();
            // A refused upload throws no exception here. It shows only as Succeeded false and
            // HttpStatusCode 401.
            uploader.Upload("12345678000190", file);

            Assert.False(uploader.Succeeded);
            Assert.Equal(401, uploader.HttpStatusCode);
        }
    }
}
