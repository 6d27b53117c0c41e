using UnityEngine;

/// <summary>
/// The player's settings as the older panels read them: the sound effect volume, from the value
/// the settings menu saves (0 to 100 under "sfx volume", ClientSettings.SFX_VOLUME_KEY).
/// </summary>
public class AppData
{
    private const string SFX_VOLUME_KEY = "sfx volume";
    private const int DEFAULT_SFX_VOLUME = 100;

    /// <summary>The one instance.</summary>
    public static AppData Instance { get; } = new AppData();

    /// <summary>The sound effect volume, 0 to 1.</summary>
    public float SfxVolume => Mathf.Clamp01(PlayerPrefs.GetInt(SFX_VOLUME_KEY, DEFAULT_SFX_VOLUME) / 100f);
}
