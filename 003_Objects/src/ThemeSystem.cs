using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the chosen UI theme and colours graphics after it.
/// </summary>
public class ThemeSystem : MonoBehaviour
{
    public string uiTheme = "Default";
    public Color coloring = Color.white;

    public static ThemeSystem instance => SingletonComponent<ThemeSystem>.instance;

    /// <summary>Gives the graphic the theme's colour, keeping its own alpha when keepAlpha is set; without a ThemeSystem nothing changes.</summary>
    public static void ApplyColoring2(Graphic graphic, bool keepAlpha = false)
    {
        if (!instance || graphic == null) return;
        var color = instance.coloring;
        if (keepAlpha) color.a = graphic.color.a;
        graphic.color = color;
    }
}
