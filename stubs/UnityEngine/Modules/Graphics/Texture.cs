// Stand-in for the Unity engine: textures hold their pixels in memory; nothing is drawn.
using System;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14 }

    public enum FilterMode { Point, Bilinear, Trilinear }

    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }

    public class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        public TextureWrapMode wrapMode { get; set; }

        public static void UpdatePendingTextures() { }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public TextureFormat format { get; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            format = textureFormat;
            Resize(width, height);
        }

        void Resize(int w, int h)
        {
            base.width = w;
            base.height = h;
            pixels = new Color[w * h];
        }

        public Color GetPixel(int x, int y)
        {
            // Coordinates out of range are always clamped here, whatever the wrapMode, while Unity
            // repeats them when the wrap mode is Repeat.
            return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
        }

        public Color32[] GetPixels32()
        {
            var result = new Color32[pixels.Length];
            for (int i = 0; i < pixels.Length; i++) result[i] = pixels[i];
            return result;
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length != pixels.Length) throw new ArgumentException("SetPixels32 needs one colour a pixel", nameof(colors));
            for (int i = 0; i < colors.Length; i++) pixels[i] = colors[i];
        }

        public void Apply() { }

        public void Apply(bool updateMipmaps) { }

        // Reads the active render target; nothing is ever rendered here, so the pixels read are clear.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, new Color(0f, 0f, 0f, 0f));
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { ReadPixels(source, destX, destY); }

        // No JPEG codec is at hand: the image is encoded losslessly as PNG, which LoadImage reads back.
        public byte[] EncodeToJPG(int quality) { return ImageCodec.EncodePng(width, height, pixels); }

        public bool LoadImage(byte[] data)
        {
            // Only PNG is read, so JPEG data gives false, unlike Unity's LoadImage, which also
            // takes JPEG.
            if (!ImageCodec.TryDecodePng(data, out int w, out int h, out Color[] decoded)) return false;
            Resize(w, h);
            pixels = decoded;
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public int depth { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public void Release() { }
    }
}
