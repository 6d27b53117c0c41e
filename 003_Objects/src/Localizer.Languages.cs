using Velnodex.Translation;

/// <summary>
/// The language the player reads and the languages offered.
/// </summary>
public static partial class Localizer
{
    /// <summary>The ISO code of the language in use.</summary>
    public static string CurrentLanguageCode = LanguageCodes.ENGLISH;

    /// <summary>The languages offered, each with its ISO code and its name in itself.</summary>
    public static LanguageObject[] LanguageObjects =
    {
        new LanguageObject { localeIso = LanguageCodes.ENGLISH, languageKey = "English", nativeLanguage = "English", ID = 0 },
        new LanguageObject { localeIso = "fr", languageKey = "French", nativeLanguage = "Français", ID = 1 },
        new LanguageObject { localeIso = "es", languageKey = "Spanish", nativeLanguage = "Español", ID = 2 },
        new LanguageObject { localeIso = "de", languageKey = "German", nativeLanguage = "Deutsch", ID = 3 },
        new LanguageObject { localeIso = "pt", languageKey = "Portuguese", nativeLanguage = "Português", ID = 4 }
    };
}

/// <summary>
/// The ISO codes of the languages the game names.
/// </summary>
public static class LanguageCodes
{
    public const string ENGLISH = "en";
}
