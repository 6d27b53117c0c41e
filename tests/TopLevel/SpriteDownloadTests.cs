/*
 * Checks SpriteDownload's storage and decoding. A 3 × 2 JPEG is handed to it as its data and must
 * be stored under its file name in a fresh temp directory. The stored bytes are read back and must
 * load as a sprite of the same size, keeping the red pixel.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class SpriteDownloadTests
    {
        [Fact]
        public void ADownloadedPictureIsStoredUnderItsDirectoryAndLoadsAsASpriteOfItsSize()
        {
            var picture = new Texture2D(3, 2);
            picture.SetPixel(2, 1, Color.red);
            byte[] image = picture.EncodeToJPG(100);
            // A random directory name keeps runs apart, and the finally block deletes it
            // recursively.
            string dir = Path.Combine(Path.GetTempPath(), "sprite-download-" + Path.GetRandomFileName());
            var download = new SpriteDownload(dir, "preview.jpg", "http://localhost/preview.jpg", "nohash", 1) { data = image };
            try
            {
                Assert.True(download.CheckHashAndStoreFile());
                Assert.True(download.Downloaded);
                byte[] stored = File.ReadAllBytes(Path.Combine(dir, "preview.jpg"));

                // LoadTexture gets the bytes read from disk, so the check covers what was written,
                // not the in-memory data.
                Sprite sprite = download.LoadTexture(stored, "preview.jpg");
                Assert.Equal(new Rect(0, 0, 3, 2), sprite.rect);
                Assert.Equal(Color.red, sprite.texture.GetPixel(2, 1));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
