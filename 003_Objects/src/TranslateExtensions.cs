using I2.Loc;

/// <summary>
/// A localisation term's text in the current language.
/// </summary>
public static class TranslateExtensions
{
    public static string Translate(this string term) => LocalizationManager.GetTranslation(term);
}
