using UnityEngine;

/// <summary>Colour helpers.</summary>
public static class ColorAlphaExtensions
{
    /// <summary>The colour with its alpha replaced.</summary>
    public static Color WithAlpha(this Color color, float alpha) => new Color(color.r, color.g, color.b, alpha);
}
