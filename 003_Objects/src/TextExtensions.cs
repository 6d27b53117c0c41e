using Managers;
using TMPro;

/// <summary>The menus' text helpers: a key's text in the player's language, and text fitted to its box.</summary>
public static class TextExtensions
{
    /// <summary>The key's text in the player's language (the key itself when it has none).</summary>
    public static string L(this string key) => LocalizationManager.Ins.GetEntry(key, key);

    public static string FastLocalized(this string key) => key.L();

    /// <summary>Shows the key's text, its letters drawn closer the longer it is (from 12 letters on).</summary>
    public static void SetLSBasedOnCount(this TMP_Text text, string key)
    {
        string shown = key.L();
        text.text = shown;
        text.characterSpacing = shown.Length > 12 ? -(shown.Length - 12) : 0f;
    }
}
