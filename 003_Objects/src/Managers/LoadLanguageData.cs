using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// Loads the language files (Languages/NAME.txt under the streaming assets, one string a line)
    /// into a table by language name; loaded turns true once done, with or without files.
    /// </summary>
    public class LoadLanguageData : Singleton<LoadLanguageData>
    {
        public bool loaded;
        public Dictionary<string, string[]> dict_StringArray = new();

        private void Start()
        {
            string folder = Path.Combine(Application.streamingAssetsPath, "Languages");
            if (Directory.Exists(folder))
                foreach (string file in Directory.GetFiles(folder, "*.txt"))
                    dict_StringArray[Path.GetFileNameWithoutExtension(file)] = File.ReadAllLines(file);
            loaded = true;
        }
    }
}
