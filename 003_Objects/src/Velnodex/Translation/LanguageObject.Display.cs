using UnityEngine;

namespace Velnodex.Translation
{
    /// <summary>
    /// How a language is offered in the language selector: its code, its name in itself, its flag and pictures.
    /// </summary>
    public partial class LanguageObject
    {
        /// <summary>The language's ISO code.</summary>
        public string languageISO => localeIso;

        /// <summary>The language's key, as the selector names its button.</summary>
        public string id => languageKey;

        /// <summary>The language's place in the selector.</summary>
        public int ID;

        /// <summary>The language's name in itself.</summary>
        public string nativeLanguage;

        /// <summary>The language's flag; a language without one is not offered.</summary>
        public Sprite idIcon;

        /// <summary>The button picture of the language.</summary>
        public Sprite languageImage;
    }
}
