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
}
