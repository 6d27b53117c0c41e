/*
 * Stores the player's colour blind mode in PlayerPrefs as an integer and offers a check for each
 * mode. Color32 extensions pass a colour through a 3x3 matrix.
 */
using UnityEngine;

namespace Objects
{
    public partial class GameSettings
    {
        /// <summary>The colour blindness the player's colours are shown for.</summary>
        public enum ColorBlindMode
        {
            None,
            Protanopia,
            Deuteranopia,
            Tritanopia
        }

        public const string ColorBlindModeKey = "ColorBlindMode";

        /// <summary>The player's colour blind mode, kept in the player prefs.</summary>
        public static ColorBlindMode ColorBlind
        {
            // Returns None when nothing has been saved; a stored number outside the enum matches
            // none of the Is checks.
            get => (ColorBlindMode)PlayerPrefs.GetInt(ColorBlindModeKey, (int)ColorBlindMode.None);
            set => PlayerPrefs.SetInt(ColorBlindModeKey, (int)value);
        }

        public static bool IsProtanopia => ColorBlind == ColorBlindMode.Protanopia;
        public static bool IsDeuteranopia => ColorBlind == ColorBlindMode.Deuteranopia;
        public static bool IsTritanopia => ColorBlind == ColorBlindMode.Tritanopia;
    }
}

/// <summary>A colour as a colour blind player sees it (the usual simulation matrices).</summary>
public static class ColorBlindExtensions
{
    /// <summary>
    /// Example: (200, 0, 0) becomes red 125, green 140, blue 0.
    /// </summary>
    public static Color32 ToDeuteranopia(this Color32 colour) =>
        Apply(colour, 0.625f, 0.375f, 0f, 0.7f, 0.3f, 0f, 0f, 0.3f, 0.7f);

    public static Color32 ToTritanopia(this Color32 colour) =>
        Apply(colour, 0.95f, 0.05f, 0f, 0f, 0.433f, 0.567f, 0f, 0.475f, 0.525f);

    /// <summary>
    /// Each channel is a row's weighted sum, rounded and clamped to a byte; alpha passes through
    /// unchanged. Every row sums to one, so white and greys stay the same.
    /// </summary>
    private static Color32 Apply(Color32 c, float rr, float rg, float rb, float gr, float gg, float gb, float br, float bg, float bb) =>
        new Color32(
            (byte)Mathf.Clamp(Mathf.RoundToInt(rr * c.r + rg * c.g + rb * c.b), 0, 255),
            (byte)Mathf.Clamp(Mathf.RoundToInt(gr * c.r + gg * c.g + gb * c.b), 0, 255),
            (byte)Mathf.Clamp(Mathf.RoundToInt(br * c.r + bg * c.g + bb * c.b), 0, 255),
            c.a);
}
