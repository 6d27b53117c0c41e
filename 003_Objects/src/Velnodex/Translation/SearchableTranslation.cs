/*
 * Loads and saves one language's searchable texts, kept apart from its display texts. The language
 * is set before any read, and each read takes a path from FilePath under a folder held by
 * TranslationManager.Instance, so that manager must exist first. SaveLanguageFile writes into the
 * bundled folder only.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

namespace Velnodex.Translation
{
    public class SearchableTranslation : Translation
    {
        /// <summary>
        /// A null language returns before any file is read; remoteAsset picks the downloaded folder
        /// over the bundled one.
        /// </summary>
        public SearchableTranslation(string language, bool remoteAsset = false) : base(null, false)
        {
            Language = language;
            if (language == null) return;
            if (remoteAsset) ParseRemoteLanguage();
            else ParseLanguageRuntime();
        }

        public override void ParseLanguageEditor()
        {
            ParseLanguageRuntime();
        }

        public override void SaveLanguageFile()
        {
            string path = FilePath(TranslationManager.Instance?.localSearchableDirectory);
            if (path == null) return;
            // The folder is created first because WriteAllText fails when the folder is missing.
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            System.IO.File.WriteAllText(path, UnityEngine.JsonUtility.ToJson(this));
        }
       
        public override void ParseLanguageRuntime()
        {
            Read(FilePath(TranslationManager.Instance?.localSearchableDirectory));
        }

        public override void ParseRemoteLanguage()
        {
            Read(FilePath(TranslationManager.Instance?.remoteSearchableDirectory));
        }
    }
}
