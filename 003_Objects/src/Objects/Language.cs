using System;

namespace Objects
{
    /// <summary>
    /// Language abbreviation plus display name.
    /// </summary>
    [Serializable]
    public partial class Language
    {
        public string abbreviation;
        public string languageName;
        /// <summary>
        /// The language's ELanguages name, and its strings once loaded (none for American English).
        /// </summary>
        public string id;
        public string[] strings;
    }
}
