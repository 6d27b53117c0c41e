using System.Globalization;
using Handlers.GameHandlers;
using UnityEngine;

namespace Objects.UI
{
    public static partial class LocalDataHandler
    {
        /// <summary>The user id whose mic the player blocked last (empty: none).</summary>
        public static string noMicGuard = string.Empty;

        /// <summary>Whether the player may take another player's spot (set just before asking for it).</summary>
        public static bool swapAllowed;

        /// <summary>The room the player is in.</summary>
        public static RoomHandler activeRoomHandler => RoomHandler.Instance;

        /// <summary>The setting saved under its name as a whole number; 0 when none is saved or it is not one.</summary>
        public static int GetSettingAsInt(SettingsCalls setting) =>
            int.TryParse(PlayerPrefs.GetString(setting.ToString(), "0"), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : 0;

        /// <summary>Saves the setting under its name.</summary>
        public static void SaveSetting(SettingsCalls setting, string value) => PlayerPrefs.SetString(setting.ToString(), value);
    }
}
