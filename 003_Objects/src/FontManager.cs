using UnityEngine;

/// <summary>The player's text size setting.</summary>
public class FontManager : Singleton<FontManager>
{
    private const string FontSizeKey = "FontSizeMultiplier";

    /// <summary>How much larger than normal the texts are drawn (1 is normal).</summary>
    public float FontSizeMultiplier
    {
        get => PlayerPrefs.GetFloat(FontSizeKey, 1f);
        set => PlayerPrefs.SetFloat(FontSizeKey, value);
    }
}
