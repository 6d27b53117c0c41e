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

    /// <summary>Shows text already in the current language, with items filled into its {0}, {1}... places.</summary>
    public static void SetLocalizedText(this TMP_Text text, string value, object[] items) =>
        text.text = items == null ? value : string.Format(value, items);

    /// <summary>Shows the term's text in the current language, on the mirror label too when one is given.</summary>
    public static void SetTextAndTranslate(this TMP_Text text, string term, TMP_Text mirror)
    {
        text.text = term.Translate();
        if (mirror != null)
            mirror.text = text.text;
    }
}
