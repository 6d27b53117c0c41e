using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cosmetics' shared assets: the material players are drawn with.
/// </summary>
public class HatManager
{
    public static HatManager Instance { get; } = new HatManager();

    public Material PlayerMaterial = new Material(Shader.Find("Sprites/Default"));
}

/// <summary>
/// The game's palette.
/// </summary>
public static class Palette
{
    public static readonly Color AcceptedGreen = new Color(0.35f, 0.85f, 0.35f);
}

/// <summary>
/// A body colour of a player, as the body material draws it.
/// </summary>
public class MaterialColor
{
    public Color Color;
    public Color BackColor;
}

/// <summary>
/// The body colours by material colour.
/// </summary>
public static class ColorToMaterialEnum
{
    private static readonly Dictionary<EMaterialColors, MaterialColor> colors = new Dictionary<EMaterialColors, MaterialColor>();

    public static void SetColor(EMaterialColors color, MaterialColor material) => colors[color] = material;

    /// <summary>The body colour of the material colour; false when it has none.</summary>
    public static bool GetColor(EMaterialColors color, out MaterialColor material) => colors.TryGetValue(color, out material);
}
