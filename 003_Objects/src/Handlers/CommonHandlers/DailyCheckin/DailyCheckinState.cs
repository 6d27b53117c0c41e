using UnityEngine;

namespace Handlers.CommonHandlers
{
    /// <summary>
    /// The player's progress the daily check-in reads: whether the welcome tutorial was played,
    /// the level, and the level of the last game (-999 when the last game ended the streak). It
    /// is kept in the player's prefs.
    /// </summary>
    public static class GameState
    {
        private const string WELCOME_TUTORIAL_PREF = "WelcomeTutorialPlayed";
        private const string PLAYER_LEVEL_PREF = "PlayerLevel";
        private const string LAST_LEVEL_PREF = "LastLevel";

        /// <summary>The marker of LastLevel for a last game that ended the streak.</summary>
        public const int STREAK_ENDED_LEVEL = -999;

        public static bool WelcomeTutorialPlayed
        {
            get => PlayerPrefs.GetInt(WELCOME_TUTORIAL_PREF, 0) == 1;
            set => PlayerPrefs.SetInt(WELCOME_TUTORIAL_PREF, value ? 1 : 0);
        }

        public static int PlayerLevel
        {
            get => PlayerPrefs.GetInt(PLAYER_LEVEL_PREF, 0);
            set => PlayerPrefs.SetInt(PLAYER_LEVEL_PREF, Mathf.Max(0, value));
        }

        public static int LastLevel
        {
            get => PlayerPrefs.GetInt(LAST_LEVEL_PREF, 0);
            set => PlayerPrefs.SetInt(LAST_LEVEL_PREF, value);
        }
    }

    /// <summary>The game's switches as the server sets them.</summary>
    public static class Settings
    {
        /// <summary>The switches of the daily check-in and the loot boxes (their values until the server sends others).</summary>
        public static class Status
        {
            public static bool EnableDailyCheckin = true;

            /// <summary>The loot table the check-in gives from (a key of the shop's loot box data).</summary>
            public static string DailyCheckinWithLootboxes = "default";

            public static bool EnableLootboxHighlight = true;

            /// <summary>Whether the game runs without its server.</summary>
            public static bool IsOffline;
        }
    }
}
