/*
 * Stores the player's level, last-point, character and last-selected-level ids as strings in
 * PlayerPrefs, each under its own fixed key, overwriting whatever that key held.
 */
using UnityEngine;

namespace Global
{
    /// <summary>The player's pointers into the levels and characters, kept in the player prefs.</summary>
    public static partial class Global
    {
        public static void SetLevelID(string id) => PlayerPrefs.SetString("LevelID", id);

        /// <summary>
        /// GetLevelLastPointId reads this same key back, and gets its default until this has been
        /// called.
        /// </summary>
        public static void SetLevelLastPointId(string id) => PlayerPrefs.SetString("LevelLastPointId", id);

        public static void SetCharacterLastPointId(string id) => PlayerPrefs.SetString("CharacterLastPointId", id);

        public static void SetNewCharacterId(string id) => PlayerPrefs.SetString("NewCharacterId", id);

        public static void SetLastLevelInfoSelected(string id) => PlayerPrefs.SetString("LastLevelInfoSelected", id);
    }
}
