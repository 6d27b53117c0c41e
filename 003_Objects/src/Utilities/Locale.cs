using System.Collections.Generic;
using Managers;

namespace Utilities
{
    /// <summary>
    /// The game's texts by key (and subcategory): the translation in the current language, else
    /// the built-in English text, else the key itself.
    /// </summary>
    public static class Locale
    {
        private static readonly Dictionary<string, string> english = new Dictionary<string, string>();

        /// <summary>Sets the built-in English text of a key.</summary>
        public static void SetDefault(string key, string text) => english[key] = text;

        public static string Get(string key, string subcategory = null)
        {
            if (key == null) return string.Empty;
            string fallback = english.TryGetValue(key, out var text) ? text : key;
            TranslationController.Instance.TryFindText(string.IsNullOrEmpty(subcategory) ? key : subcategory + "/" + key, out string found, fallback);
            return found;
        }
    }
}
