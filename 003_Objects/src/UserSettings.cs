using System;
using Handlers;
using UnityEngine;

/// <summary>
/// Saves the player's settings (the sandbox's user settings) to the player prefs.
/// </summary>
public static class UserSettings
{
    /// <summary>Raised after a save that asked to notify.</summary>
    public static event Action OnSaved;

    /// <summary>Saves the settings; flush writes the prefs to disk now, notify raises OnSaved.</summary>
    public static void Save(bool notify, bool flush)
    {
        GameSettingsHandler.UpdateUserSettingsSandbox();
        if (flush)
            PlayerPrefs.Save();
        if (notify)
            OnSaved?.Invoke();
    }
}
