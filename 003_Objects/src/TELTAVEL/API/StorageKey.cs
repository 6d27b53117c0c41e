using UnityEngine;

namespace TELTAVEL.API
{
    /// <summary>A value stored under a key on this device (PlayerPrefs); each store hands the key back to chain a save.</summary>
    public class StorageKey
    {
        public StorageKey(string key) => Key = key;

        public string Key { get; }

        public StorageKey storeBool(bool value)
        {
            PlayerPrefs.SetInt(Key, value ? 1 : 0);
            return this;
        }

        public void save() => PlayerPrefs.Save();
    }
}
