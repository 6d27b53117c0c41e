using UnityEngine;

/// <summary>
/// Yes/no flags kept in the player prefs under their keys (1 for yes).
/// </summary>
public static class PlayerPrefHandler
{
    public static bool GetBool(string key, bool defaultValue = false) => PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        PlayerPrefs.Save();
    }
}
