using UnityEngine;

/// <summary>
/// The roles' named colours, and colours from 0-255 channels.
/// </summary>
public static class ColorExtensions
{
    public static readonly Color RoleWhite = Color.white;
    public static readonly Color RoleVultureRed = FromRGB(153, 27, 30);
    public static readonly Color RoleRedLight = FromRGB(255, 102, 102);

    public static Color FromRGB(int r, int g, int b) => new Color(r / 255f, g / 255f, b / 255f);

    /// <summary>The colour with its alpha set.</summary>
    public static Color SetAlpha(this Color color, float alpha)
    {
        color.a = alpha;
        return color;
    }

    /// <summary>The graphic's alpha is set.</summary>
    public static void SetAlpha(this UnityEngine.UI.Graphic graphic, float alpha) => graphic.color = graphic.color.SetAlpha(alpha);

    /// <summary>The colour with its alpha set (same as SetAlpha).</summary>
    public static Color Alpha(this Color color, float alpha) => color.SetAlpha(alpha);

    /// <summary>The colour with its alpha divided by the divisor.</summary>
    public static Color WithDividedAlpha(this Color color, float divisor) => color.SetAlpha(color.a / divisor);

    /// <summary>The colour with its alpha multiplied by the factor.</summary>
    public static Color WithMultipliedAlpha(this Color color, float factor) => color.SetAlpha(color.a * factor);

    /// <summary>The colour of a hex code ("#RRGGBB", "RRGGBB" or with alpha); white when it is not one.</summary>
    public static Color HexCodeToColor(this string hex) =>
        !string.IsNullOrEmpty(hex) && ColorUtility.TryParseHtmlString(hex.StartsWith("#") ? hex : "#" + hex, out var color) ? color : Color.white;
}
