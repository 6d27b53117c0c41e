using System;
using UnityEngine;
using Random = UnityEngine.Random;
using System.Runtime.CompilerServices;

namespace Velnodex.Translation
{
    public static class Translate
    {
        /// <summary>
        /// The args fill the placeholders of the translated text or of fallback.
        /// </summary>
        public static string Format(string key, string fallback, params string[] args)
        {
            return default(string);
        }

        public static string Text(string key, string fallback)
        {
            return default(string);
        }

        /// <summary>
        /// Returns the search form of a key's text; fallback covers a missing key.
        /// </summary>
        public static string Searchable(string key, string fallback)
        {
            return default(string);
        }

        private static string RemoveDiacritics(string text)
        {
            return default(string);
        }
    }
}
