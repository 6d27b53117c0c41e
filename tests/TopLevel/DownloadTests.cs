/*
 * Stores preset clip bytes through AudioClipDownload in a fresh temporary directory, then checks
 * the file on disk, the Downloaded flag, and that Unload clears that flag.
 */
using System.IO;
using Xunit;

namespace Tests.TopLevel
{
    public class DownloadTests
    {
        [Fact]
        public void ADownloadedClipIsStoredUnderItsDirectoryAndUnloadForgetsIt()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ae-download-" + Path.GetRandomFileName());
            // The bytes are set directly, so the test exercises only the store and unload steps.
            var download = new AudioClipDownload(dir, "clip.wav", "http://localhost/clip.wav", "nohash", 1) { data = new byte[] { 1, 2, 3 } };
            try
            {
                download.CheckHashAndStoreFile();
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(dir, "clip.wav")));
                Assert.True(download.Downloaded);
                download.Unload();
                Assert.False(download.Downloaded);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
