/*
 * Reads on/off settings from Unity's PlayerPrefs: each SavedSetting pairs a key with a fallback,
 * and Value queries the prefs again on every read.
 */
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The player's saved on/off settings, read from the device's preferences.
    /// </summary>
    public static class SettingEntity
    {
        public static readonly SavedSetting TutorialActive = new SavedSetting(nameof(TutorialActive), true);

        public class SavedSetting
        {
            private readonly string key;
            private readonly bool defaultValue;

            public SavedSetting(string key, bool defaultValue)
            {
                this.key = key;
                this.defaultValue = defaultValue;
            }

            /// <summary>
            /// A missing key yields the default as 1 or 0; only a stored 1 reads true, so a stored
            /// 2 reads false.
            /// </summary>
            public bool Value => PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
        }
    }
}
