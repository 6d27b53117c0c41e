using TMPro;

/// <summary>
/// The game's texts in the current language, and the font they are written in.
/// </summary>
public partial class LanguageManager
{
    /// <summary>A font of the current language.</summary>
    public class LanguageFont
    {
        public TMP_FontAsset Font => ThemeColors.DefaultFontAsset;
    }

    public static LanguageManager Instance { get; } = new LanguageManager();

    public LanguageFont CurrentFont { get; } = new LanguageFont();

    /// <summary>The key's text in the current language.</summary>
    public string GetTranslation(string key) => Localization.Instance.GetLocalizedString(key);
}
