using System;
using UnityEngine;

/// <summary>The language the texts are in, and the refresh of every shown text.</summary>
public partial class Localization
{
    /// <summary>The text of a key in the current language.</summary>
    public static string GetLocalizationString(string key) => Get(key);

    /// <summary>The language of the texts (Unknown until SetAllText has run).</summary>
    public static SystemLanguage CurrentLang { get; private set; } = SystemLanguage.Unknown;

    /// <summary>
    /// Takes the language from the player's prefs (English when it names no language) and
    /// translates every text of the scene again.
    /// </summary>
    public static void SetAllText()
    {
        Handlers.CommonHandlers.LocalisationManager.InitializeIfNeeded(false);
        CurrentLang = Enum.TryParse(Handlers.CommonHandlers.LocalisationManager.CurrentLanguage, true, out SystemLanguage language)
            ? language
            : SystemLanguage.English;
        foreach (Velnodex.Translation.TranslationHelper helper in UnityEngine.Object.FindObjectsOfType<Velnodex.Translation.TranslationHelper>(true))
            helper.UpdateTranslation(true);
    }
}
