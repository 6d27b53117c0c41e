using System;
using UnityEngine;

namespace Managers.SettingsManagers
{
    public partial class SettingsController
    {
        public static SettingsController Instance { get; } = new SettingsController();

        /// <summary>A switch or count the player set, by its key (player prefs, 1 when never set), as the type asked for.</summary>
        public T Get_UInt<T>(string key)
        {
            uint value = (uint)Mathf.Max(0, PlayerPrefs.GetInt(key, 1));
            if (typeof(T) == typeof(bool))
                return (T)(object)(value != 0);
            return (T)Convert.ChangeType(value, typeof(T));
        }
    }
}
