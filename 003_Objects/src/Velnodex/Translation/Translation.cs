using System;
using System.Collections.Generic;

namespace Velnodex.Translation
{
    /// <summary>
    /// Serializable lets Unity store the public fields below, so renaming or changing their types
    /// can lose saved data.
    /// </summary>
    [Serializable]
    public partial class Translation
    {
        public Translation(string language, bool remoteAsset = false)
        {
        }

        public virtual void ParseLanguageEditor()
        {
        }

        public virtual void SaveLanguageFile()
        {
        }

        public virtual void ParseLanguageRuntime()
        {
        }

        public virtual void ParseRemoteLanguage()
        {
        }

        public string GetTranslation(string key)
        {
            return null;
        }

        public string GetSearchableTranslation(string key)
        {
            return null;
        }

        public string Language;

        public List<string> FailedKeys;

        /// <summary>
        /// Keys and Values are parallel lists, so every edit must keep both the same length and
        /// order.
        /// </summary>
        public List<string> Keys;

        public List<string> Values;

        public bool Valid;
    }
}
