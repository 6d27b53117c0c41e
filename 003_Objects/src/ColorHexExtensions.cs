using UnityEngine;

/// <summary>A colour as a hex code (RRGGBBAA) for rich text.</summary>
public static class ColorHexExtensions
{
    public static string ToHexRGBA(this Color color) => ColorUtility.ToHtmlStringRGBA(color);
}
