using System.Collections.Generic;

namespace Handlers.SettingsHandler
{
    /// <summary>
    /// The local player's networked configuration: the settings the server sent.
    /// </summary>
    public class PlayerMonoBehaviour : NetworkConfigMonoBehaviour<PlayerMonoBehaviour>
    {
        /// <summary>The setting values received from the server.</summary>
        public class ReceivedSettings
        {
            public readonly Dictionary<BaseSetting.SettingType, float> values = new Dictionary<BaseSetting.SettingType, float>();

            /// <summary>The received value of the setting (0 when none was received).</summary>
            public float GetFloatSetting(BaseSetting.SettingType type) => values.TryGetValue(type, out float value) ? value : 0f;
        }

        public class PlayerSettings
        {
            public ReceivedSettings ReceivedSettingsData = new ReceivedSettings();
        }

        public class LocalData
        {
            public PlayerSettings settings = new PlayerSettings();
        }

        public LocalData localData = new LocalData();
    }
}
