using System;
using System.Collections.Generic;
using System.Linq;
using Objects;

namespace Handlers.Sandbox
{
    /// <summary>
    /// The sandbox's lookups over lists of ids and texts, and its text matching (spaces and case
    /// ignored).
    /// </summary>
    public static class SandboxHelper
    {
        public static bool Contain<T>(T[] items, T item) => items != null && Array.IndexOf(items, item) != -1;

        /// <summary>The index of the item in the items; -1 when it is not there.</summary>
        public static int IndexOf<T>(T[] items, T item) => items == null ? -1 : Array.IndexOf(items, item);

        public static bool Exists<T>(IEnumerable<T> items, Func<T, bool> match) => items != null && items.Any(match);

        /// <summary>The index of the first item the match holds for; -1 when none.</summary>
        public static int FindIndex<T>(List<T> items, Predicate<T> match) => items == null ? -1 : items.FindIndex(match);

        /// <summary>Whether one text holds the other, spaces and case ignored (an empty text matches nothing).</summary>
        public static bool CompareStringValues(string first, string second)
        {
            string a = Normalize(first);
            string b = Normalize(second);
            return a.Length > 0 && b.Length > 0 && (a.Contains(b) || b.Contains(a));
        }

        /// <summary>
        /// The texts of the key in every language the game has (each a comma-separated list), each
        /// text once.
        /// </summary>
        public static List<string> GetAllLocalizationValuesAcrossAllLanguages(string key)
        {
            List<string> values = new List<string>();
            foreach (ELanguages language in Enum.GetValues(typeof(ELanguages)))
            {
                string text = I2.Loc.LocalizationManager.GetTranslation(key, true, 0, true, false, null, language.ToString(), null);
                foreach (string value in (text ?? "").Split(','))
                {
                    string trimmed = value.Trim();
                    if (trimmed.Length > 0 && !values.Contains(trimmed))
                        values.Add(trimmed);
                }
            }
            return values;
        }

        private static string Normalize(string text) => (text ?? "").Replace(" ", "").ToLowerInvariant();
    }
}
