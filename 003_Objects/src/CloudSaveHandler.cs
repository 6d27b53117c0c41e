using UnityEngine;

/// <summary>The kinds of activity saved to the cloud.</summary>
public enum SaveActivityType
{
    Tracker
}

/// <summary>Which activities are saved to the cloud (kept in PlayerPrefs).</summary>
public class CloudSaveHandler
{
    public static CloudSaveHandler Instance { get; } = new CloudSaveHandler();

    public void SaveActivityEnabled(SaveActivityType type, bool enabled)
    {
        PlayerPrefs.SetInt("CloudSave_" + type, enabled ? 1 : 0);
        PlayerPrefs.Save();
    }
}
