using System.Collections.Generic;
using UnityEngine;

namespace Handlers.CommonHandlers.UIHandlers
{
    /// <summary>
    /// The translations the game's server sent: kept by language, and saved in the player's prefs
    /// (key "translations_&lt;language&gt;") so they are there on the next start.
    /// </summary>
    public static class LocalizationSettings
    {
        public static readonly Dictionary<string, string> Translations = new Dictionary<string, string>();

        public static void SaveTranslationsFromAPI(Dictionary<string, string> translations)
        {
            foreach (var language in translations)
            {
                Translations[language.Key] = language.Value;
                PlayerPrefs.SetString("translations_" + language.Key, language.Value);
            }
            PlayerPrefs.Save();
        }
    }
}
