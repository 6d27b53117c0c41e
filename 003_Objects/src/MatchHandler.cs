using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What matches can be: the languages offered, the modes with whether a player brings its loadout
/// to them, and the room property that holds a room's mode.
/// </summary>
public static class MatchHandler
{
    /// <summary>A mode as the match list holds it; z: whether a player joining brings its loadout.</summary>
    public class GameModeEntry
    {
        public EGameMode gameMode;
        public string id;
        public bool z;
    }

    /// <summary>The room property a custom game's mode is kept under.</summary>
    public static class CustomGameMode
    {
        public const string Key = "customGameMode";
    }

    public static SystemLanguage[] DefaultLanguages =
    {
        SystemLanguage.English, SystemLanguage.Spanish, SystemLanguage.Portuguese, SystemLanguage.French,
        SystemLanguage.German, SystemLanguage.Russian, SystemLanguage.Japanese, SystemLanguage.Korean, SystemLanguage.Chinese
    };

    public static List<GameModeEntry> GameModes = new List<GameModeEntry>();

    /// <summary>The listed mode whose id the room's value holds; null when none is.</summary>
    public static GameModeEntry GetGameModeFromCollectionValue(global::GameModes value) =>
        GameModes.Find(entry => entry.id == value?.id);
}
