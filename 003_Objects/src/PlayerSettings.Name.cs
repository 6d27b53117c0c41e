using UnityEngine;

public static partial class PlayerSettings
{
    /// <summary>The player prefs key of the name the player chose.</summary>
    public const string playerPrefNameKey = "PlayerName";

    /// <summary>The name the player chose, or the default name when none is saved.</summary>
    public static string GetSavedPlayerName() => PlayerPrefs.GetString(playerPrefNameKey, "Goose");
}
