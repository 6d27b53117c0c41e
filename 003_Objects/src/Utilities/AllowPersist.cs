using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// Keeps the allowed words in text files (one word a line) under the folder AllowList of the
    /// persistent data path.
    /// </summary>
    public class AllowPersist : MonoBehaviour
    {
        public string[] StoredWordFiles()
        {
            string folder = Path.Combine(Application.persistentDataPath, "AllowList");
            return Directory.Exists(folder) ? Directory.GetFiles(folder, "*.txt") : new string[0];
        }

        /// <summary>
        /// The words of the files, trimmed and lowercased as AllowList stores them, each once.
        /// </summary>
        public List<string> RetreiveStoredWords(string[] files)
        {
            return files.SelectMany(File.ReadAllLines).Select(word => word.Trim().ToLower())
                .Where(word => word.Length > 0).Distinct().ToList();
        }
    }
}
