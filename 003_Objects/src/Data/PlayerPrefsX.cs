using UnityEngine;

namespace Data
{
    /// <summary>
    /// PlayerPrefs for arrays: an array is kept as one string, its entries split by a line break.
    /// </summary>
    public static class PlayerPrefsX
    {
        private const char Separator = '\n';

        public static void SetStringArray(string key, string[] values) => PlayerPrefs.SetString(key, string.Join(Separator, values));

        /// <summary>The stored array; one entry of defaultValue when nothing is stored.</summary>
        public static string[] GetStringArray(string key, string defaultValue) =>
            PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key).Split(Separator) : new[] { defaultValue };
    }
}
