using UnityEngine;

/// <summary>
/// Flags kept in the player prefs under their keys.
/// </summary>
public class PlayerPrefsHandler
{
    public bool HasData(string key) => PlayerPrefs.HasKey(key);

    public void SetData(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        PlayerPrefs.Save();
    }
}
