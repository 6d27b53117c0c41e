using I2.Loc;
using TMPro;

/// <summary>
/// A localisation term's text in the current language.
/// </summary>
public static class TranslateExtensions
{
    public static string Translate(this string term) => LocalizationManager.GetTranslation(term);

    /// <summary>Shows the term's text in the current language.</summary>
    public static void SetTextID(this TMP_Text text, string term) => text.text = term.Translate();
}
