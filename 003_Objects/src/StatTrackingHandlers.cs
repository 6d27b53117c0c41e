using UnityEngine;

/// <summary>The player's own counters (rounds played...), kept in the player prefs.</summary>
public class StatTrackingHandlers : Singleton<StatTrackingHandlers>
{
    /// <summary>Adds one to the counter under the key.</summary>
    public void IncrementValueInPlayerPrefs(string key)
    {
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + 1);
        PlayerPrefs.Save();
    }
}
