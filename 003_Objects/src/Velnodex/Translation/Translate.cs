/*
 * Static entry points that turn a key into text through TranslationManager.Instance. They return
 * the caller's fallback when the manager is absent, and for Text and Format also while it is not
 * Ready. Searchable results also lose their accents.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using System.Runtime.CompilerServices;

namespace Velnodex.Translation
{
    public static class Translate
    {
        public static string Format(string key, string fallback, params string[] args)
        {
            string text = Text(key, fallback);
            // With no arguments or no text, the text comes back untouched, so a text such as "{0}
            // left" keeps its braces and string.Format never sees null.
            return args == null || args.Length == 0 || text == null ? text : string.Format(text, args);
        }

        /// <summary>The key's text in the current language; the fallback while the manager has none.</summary>
        public static string Text(string key, string fallback)
        {
            TranslationManager manager = TranslationManager.Instance;
            return manager != null && manager.Ready ? manager.GetTranslation(key, fallback) : fallback;
        }

        public static string Searchable(string key, string fallback)
        {
            TranslationManager manager = TranslationManager.Instance;
            // Unlike Text, this does not wait for Ready; a missing language gives the fallback
            // from the manager.
            string text = manager != null ? manager.GetSearchableTranslation(key, fallback) : fallback;
            return RemoveDiacritics(text);
        }

        /// <summary>The text without its accents ("Café" gives "Cafe").</summary>
        private static string RemoveDiacritics(string text)
        {
            if (string.IsNullOrEmpty(text)) return text;
            var builder = new System.Text.StringBuilder();
            // FormD splits "é" into "e" plus a combining accent, a NonSpacingMark, which is
            // dropped here; FormC then recombines what is left.
            foreach (char c in text.Normalize(System.Text.NormalizationForm.FormD))
                if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c) != System.Globalization.UnicodeCategory.NonSpacingMark) builder.Append(c);
            return builder.ToString().Normalize(System.Text.NormalizationForm.FormC);
        }
    }
}
