using System;

namespace Objects
{
    /// <summary>
    /// Language abbreviation plus display name.
    /// </summary>
    [Serializable]
    public class Language
    {
        public string abbreviation;
        public string languageName;
    }
}
