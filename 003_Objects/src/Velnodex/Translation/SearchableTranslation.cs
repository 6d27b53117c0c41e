using UnityEngine;
using System.Runtime.CompilerServices;

namespace Velnodex.Translation
{
    /// <summary>
    /// Translation variant used for accent-insensitive search texts.
    /// </summary>
    public class SearchableTranslation : Translation
    {
        /// <summary>
        /// The base constructor always receives null and false, whatever language and remoteAsset
        /// are passed.
        /// </summary>
        public SearchableTranslation(string language, bool remoteAsset = false) : base(null, false)
        {
        }

        public override void ParseLanguageEditor()
        {
        }

        public override void SaveLanguageFile()
        {
        }
       
        public override void ParseLanguageRuntime()
        {
        }

        public override void ParseRemoteLanguage()
        {
        }
    }
}
