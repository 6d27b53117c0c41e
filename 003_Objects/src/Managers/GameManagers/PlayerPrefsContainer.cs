/*
 * Wraps Unity's PlayerPrefs on a singleton: missing keys read as 0 or false, booleans are stored
 * as 1 or 0, and every integer write is saved to disk at once.
 */
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>The player prefs, with flags kept as 0 and 1.</summary>
    public class PlayerPrefsContainer
    {
        public static PlayerPrefsContainer Instance { get; } = new PlayerPrefsContainer();

        public bool HasKey(string key) => PlayerPrefs.HasKey(key);

        public bool GetBool(string key) => PlayerPrefs.GetInt(key, 0) == 1;

        public void SetBool(string key, bool value) => SetInt(key, value ? 1 : 0);

        public int GetInt(string key) => PlayerPrefs.GetInt(key, 0);

        public void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }
    }
}
