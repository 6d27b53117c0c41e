using System;

/// <summary>
/// Switching the language the game is read in.
/// </summary>
public partial class TranslationManager
{
    /// <summary>Set while the game runs in translation mode (the translators' tool).</summary>
    public static bool InTranslationMode;

    /// <summary>Raised with the new language's ISO code.</summary>
    public static event Action<string> LocalizationChanged;

    /// <summary>Makes the language of the ISO code the one in use.</summary>
    public static void ChangeLocalization(string languageISO)
    {
        Localizer.CurrentLanguageCode = languageISO;
        if (Velnodex.Translation.TranslationManager.Instance != null) Velnodex.Translation.TranslationManager.Instance.ChangeLocalization(languageISO);
        LocalizationChanged?.Invoke(languageISO);
    }

    /// <summary>The key's text in the current language (the key when it has none), filled with the arguments ({0}, {1}, ...).</summary>
    public string GetKey(string key, params string[] args)
    {
        string text = GetTranslation(key);
        return args == null || args.Length == 0 ? text : string.Format(text, args);
    }
}
