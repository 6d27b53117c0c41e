// Stand-in for the Unity engine: ColorUtility, colours to and from HTML strings (#RGB, #RGBA, #RRGGBB, #RRGGBBAA or a name).
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class ColorUtility
    {
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = Color.black;
            if (string.IsNullOrEmpty(htmlString)) return false;
            if (htmlString[0] != '#')
            {
                switch (htmlString.ToLowerInvariant())
                {
                    case "red": color = Color.red; return true;
                    case "cyan": color = Color.cyan; return true;
                    case "blue": color = Color.blue; return true;
                    case "darkblue": color = new Color32(0, 0, 160, 255); return true;
                    case "lightblue": color = new Color32(173, 216, 230, 255); return true;
                    case "purple": color = new Color32(128, 0, 128, 255); return true;
                    case "yellow": color = new Color32(255, 255, 0, 255); return true;
                    case "lime": color = Color.green; return true;
                    case "fuchsia": case "magenta": color = Color.magenta; return true;
                    case "white": color = Color.white; return true;
                    case "silver": color = new Color32(192, 192, 192, 255); return true;
                    case "grey": case "gray": color = new Color32(128, 128, 128, 255); return true;
                    case "black": color = Color.black; return true;
                    case "orange": color = new Color32(255, 165, 0, 255); return true;
                    case "brown": color = new Color32(165, 42, 42, 255); return true;
                    case "maroon": color = new Color32(128, 0, 0, 255); return true;
                    case "green": color = new Color32(0, 128, 0, 255); return true;
                    case "olive": color = new Color32(128, 128, 0, 255); return true;
                    case "navy": color = new Color32(0, 0, 128, 255); return true;
                    case "teal": color = new Color32(0, 128, 128, 255); return true;
                    case "aqua": color = Color.cyan; return true;
                    default: return false;
                }
            }
            string hex = htmlString.Substring(1);
            if (hex.Length == 3 || hex.Length == 4)
            {
                var wide = new char[hex.Length * 2];
                for (int i = 0; i < hex.Length; i++) wide[2 * i] = wide[2 * i + 1] = hex[i];
                hex = new string(wide);
            }
            if (hex.Length != 6 && hex.Length != 8 || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v)) return false;
            if (hex.Length == 6) v = (v << 8) | 0xFF;
            color = new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
            return true;
        }

        public static string ToHtmlStringRGB(Color color)
        {
            Color32 c = color;
            return $"{c.r:X2}{c.g:X2}{c.b:X2}";
        }

        public static string ToHtmlStringRGBA(Color color)
        {
            Color32 c = color;
            return $"{c.r:X2}{c.g:X2}{c.b:X2}{c.a:X2}";
        }
    }
}
