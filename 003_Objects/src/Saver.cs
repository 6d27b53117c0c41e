using UnityEngine;

/// <summary>
/// The player's saved values, kept in the player prefs.
/// </summary>
public static class Saver
{
    public static int GetInt(string key) => PlayerPrefs.GetInt(key, 0);

    public static void SaveInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    /// <summary>The saved text, or null when nothing is saved under the key.</summary>
    public static string GetString(string key) => PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : null;
}
