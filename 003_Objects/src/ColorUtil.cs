using UnityEngine;

/// <summary>
/// The app's colours.
/// </summary>
public static class ColorUtil
{
    /// <summary>
    /// The theme's colours: accent, alert, approve and attention.
    /// </summary>
    public static class ColorTheme
    {
        public static Color Accent = new Color(0.36f, 0.55f, 1f);
        public static Color Alert = new Color(0.93f, 0.26f, 0.26f);
        public static Color Approve = new Color(0.3f, 0.8f, 0.4f);
        public static Color Attention = new Color(1f, 0.76f, 0.18f);
    }
}
