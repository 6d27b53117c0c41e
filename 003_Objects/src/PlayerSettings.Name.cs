using UnityEngine;

public static partial class PlayerSettings
{
    /// <summary>The player prefs key of the name the player chose (the menu's nickname, saved).</summary>
    public const string playerPrefNameKey = Handlers.MenuSceneHandlers.MainMenuScreenHandler.INPUT_NICKNAME_KEY;

    /// <summary>The name the player chose, or the default name when none is saved.</summary>
    public static string GetSavedPlayerName() => PlayerPrefs.GetString(playerPrefNameKey, "Goose");
}
