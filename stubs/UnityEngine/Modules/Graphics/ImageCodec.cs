// Stand-in for the Unity engine: the PNG codec behind Texture2D.EncodeToPNG and LoadImage (8-bit, non-interlaced).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    static class ImageCodec
    {
        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        static uint[] crcTable;

        static uint Crc(byte[] type, byte[] data)
        {
            if (crcTable == null)
            {
                var table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                crcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            foreach (var part in new[] { type, data })
                foreach (byte b in part) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }

        static void WriteUInt(Stream s, uint v)
        {
            s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v);
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var t = Encoding.ASCII.GetBytes(type);
            WriteUInt(s, (uint)data.Length);
            s.Write(t, 0, 4);
            s.Write(data, 0, data.Length);
            WriteUInt(s, Crc(t, data));
        }

        public static byte[] EncodePng(int width, int height, Color[] pixels)
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < width; x++)
                    {
                        Color32 c = pixels[y * width + x];
                        z.WriteByte(c.r); z.WriteByte(c.g); z.WriteByte(c.b); z.WriteByte(c.a);
                    }
                }
            var header = new MemoryStream();
            WriteUInt(header, (uint)width);
            WriteUInt(header, (uint)height);
            header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            var png = new MemoryStream();
            png.Write(Signature, 0, 8);
            Chunk(png, "IHDR", header.ToArray());
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        public static bool TryDecodePng(byte[] data, out int width, out int height, out Color[] pixels)
        {
            width = height = 0;
            pixels = null;
            if (data == null || data.Length < 8) return false;
            for (int i = 0; i < 8; i++) if (data[i] != Signature[i]) return false;
            int pos = 8, colorType = 0, bitDepth = 0, interlace = 0;
            var idat = new MemoryStream();
            while (pos + 8 <= data.Length)
            {
                int len = (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
                string type = Encoding.ASCII.GetString(data, pos + 4, 4);
                int body = pos + 8;
                if (len < 0 || body + len > data.Length) return false;
                if (type == "IHDR")
                {
                    width = (data[body] << 24) | (data[body + 1] << 16) | (data[body + 2] << 8) | data[body + 3];
                    height = (data[body + 4] << 24) | (data[body + 5] << 16) | (data[body + 6] << 8) | data[body + 7];
                    bitDepth = data[body + 8];
                    colorType = data[body + 9];
                    interlace = data[body + 12];
                }
                else if (type == "IDAT") idat.Write(data, body, len);
                else if (type == "IEND") break;
                pos = body + len + 4;
            }
            // Colour type 3 (a palette) gives no channels here, so paletted PNGs fail to load,
            // unlike Unity, which reads them.
            int channels = colorType switch { 0 => 1, 2 => 3, 4 => 2, 6 => 4, _ => 0 };
            if (channels == 0 || bitDepth != 8 || interlace != 0 || width <= 0 || height <= 0) return false;
            int stride = width * channels;
            var raw = new byte[(stride + 1) * height];
            idat.Position = 0;
            using (var z = new ZLibStream(idat, CompressionMode.Decompress))
            {
                int read = 0, n;
                while (read < raw.Length && (n = z.Read(raw, read, raw.Length - read)) > 0) read += n;
                if (read < raw.Length) return false;
            }
            var prev = new byte[stride];
            var line = new byte[stride];
            pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
            {
                int filter = raw[y * (stride + 1)];
                for (int i = 0; i < stride; i++)
                {
                    int x = raw[y * (stride + 1) + 1 + i];
                    int a = i >= channels ? line[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
                    int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
                    line[i] = (byte)(x + filter switch
                    {
                        1 => a,
                        2 => b,
                        3 => (a + b) / 2,
                        4 => pa <= pb && pa <= pc ? a : pb <= pc ? b : c,
                        _ => 0
                    });
                }
                for (int x = 0; x < width; x++)
                {
                    int o = x * channels;
                    byte r = line[o], g = channels >= 3 ? line[o + 1] : r, bl = channels >= 3 ? line[o + 2] : r;
                    byte al = channels == 4 ? line[o + 3] : channels == 2 ? line[o + 1] : (byte)255;
                    pixels[(height - 1 - y) * width + x] = new Color32(r, g, bl, al);
                }
                (prev, line) = (line, prev);
            }
            return true;
        }
    }
}
