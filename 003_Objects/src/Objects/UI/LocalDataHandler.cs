using System;
using System.Globalization;
using UnityEngine;

namespace Objects.UI
{
    /// <summary>
    /// The data kept on this device: its saved settings, the family-friendly choice and the last
    /// map a room may name.
    /// </summary>
    public static partial class LocalDataHandler
    {
        public static int maxMap = (int)EMap.COUNT - 1;
        public static bool familyFriendlyMode;

        /// <summary>
        /// The setting saved under its name, or the type's default when none is saved.
        /// </summary>
        public static T GetSetting<T>(SettingsCalls setting) =>
            PlayerPrefs.HasKey(setting.ToString())
                ? (T)Convert.ChangeType(PlayerPrefs.GetString(setting.ToString()), typeof(T), CultureInfo.InvariantCulture)
                : default;
    }
}
