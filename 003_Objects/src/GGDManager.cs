using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>The game's level master data and the saved account slots.</summary>
public class GGDManager : Singleton<GGDManager>
{
    /// <summary>A level's master data: its id and its last stage id (as "world-median-stage").</summary>
    [Serializable]
    public class LevelInfo
    {
        public string id;
        public string MaxLevel = string.Empty;
    }

    /// <summary>Where the account slots and the game's save live, and the loaded save's values.</summary>
    public static class SavConstants
    {
        /// <summary>The three saved account slots' files.</summary>
        public static readonly string[] AccountInfoPaths =
        {
            Path.Combine(Application.persistentDataPath, "account0.sav"),
            Path.Combine(Application.persistentDataPath, "account1.sav"),
            Path.Combine(Application.persistentDataPath, "account2.sav")
        };

        /// <summary>The path (without its slot suffix) of the game's save per slot.</summary>
        public static string UnitySaveDataPath => Path.Combine(Application.persistentDataPath, "SaveData");

        /// <summary>The loaded save's values by section ("userinfo": pid, accountId, loginType...).</summary>
        public static Dictionary<string, Dictionary<string, string>> JsonContainer = new()
        {
            ["userinfo"] = new Dictionary<string, string> { ["pid"] = string.Empty, ["accountId"] = string.Empty, ["loginType"] = string.Empty }
        };

        /// <summary>The player's nickname.</summary>
        public static string Nickname = string.Empty;
    }

    [SerializeField] private List<LevelInfo> levels = new();

    /// <summary>The level's master data; a level without data has no max level.</summary>
    public LevelInfo GetLevelInfo(string levelId) =>
        levels.Find(level => level.id == levelId) ?? new LevelInfo { id = levelId };
}
