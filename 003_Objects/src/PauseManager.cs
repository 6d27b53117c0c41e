using UnityEngine;
using Utilities;

/// <summary>
/// The menus' colour palette, by colour type.
/// </summary>
public class PauseManager : Singleton<PauseManager>
{
    public SerializableDictionary<ColorType, Color> colors = new SerializableDictionary<ColorType, Color>();

    /// <summary>The palette's colour of the type (white when the palette has none).</summary>
    public Color GetColor(ColorType type) => colors.TryGetValue(type, out var color) ? color : Color.white;
}
