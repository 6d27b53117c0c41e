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
        /// <summary>
        /// A language's texts, read from its file (the JSON of this class's fields: Language, Keys, Values) in the
        /// manager's bundled or downloaded folder.
        /// </summary>
        public Translation(string language, bool remoteAsset = false)
        {
            Language = language;
            Keys = new List<string>();
            Values = new List<string>();
            FailedKeys = new List<string>();
            if (language == null) return;
            if (remoteAsset) ParseRemoteLanguage();
            else ParseLanguageRuntime();
        }

        /// <summary>The editor reads the bundled file as the game does.</summary>
        public virtual void ParseLanguageEditor()
        {
            ParseLanguageRuntime();
        }

        public virtual void SaveLanguageFile()
        {
            string path = FilePath(TranslationManager.Instance?.localTranslateDirectory);
            if (path == null) return;
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            System.IO.File.WriteAllText(path, UnityEngine.JsonUtility.ToJson(this));
        }

        public virtual void ParseLanguageRuntime()
        {
            Read(FilePath(TranslationManager.Instance?.localTranslateDirectory));
        }

        public virtual void ParseRemoteLanguage()
        {
            Read(FilePath(TranslationManager.Instance?.remoteTranslateDirectory));
        }

        /// <summary>The key's text; a key it lacks is noted among the failed ones.</summary>
        public string GetTranslation(string key)
        {
            int index = Keys.IndexOf(key);
            if (index >= 0 && index < Values.Count) return Values[index];
            if (!FailedKeys.Contains(key)) FailedKeys.Add(key);
            return null;
        }

        public string GetSearchableTranslation(string key)
        {
            return GetTranslation(key);
        }

        protected string FilePath(string folder) => string.IsNullOrEmpty(folder) || Language == null ? null : System.IO.Path.Combine(folder, Language + ".json");

        /// <summary>Reads the file's keys and texts; the language is valid when both lists line up.</summary>
        protected void Read(string path)
        {
            if (path == null || !System.IO.File.Exists(path)) return;
            string language = Language;
            UnityEngine.JsonUtility.FromJsonOverwrite(System.IO.File.ReadAllText(path), this);
            Language = language;
            Keys ??= new List<string>();
            Values ??= new List<string>();
            FailedKeys = new List<string>();
            Valid = Keys.Count > 0 && Keys.Count == Values.Count;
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
