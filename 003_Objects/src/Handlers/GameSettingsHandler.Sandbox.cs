using Newtonsoft.Json;
using UnityEngine;

namespace Handlers
{
    public partial class GameSettingsHandler
    {
        private const string SANDBOX_USER_SETTINGS_PREF = "SandboxUserSettings";

        private static Sandbox.SandboxUserSettings sandboxUserSettings;

        /// <summary>
        /// The sandbox's user settings (the cosmetics picked, the colour panel, the filters), read
        /// from the player prefs on first use.
        /// </summary>
        public static Sandbox.SandboxUserSettings SandboxUserSettings => sandboxUserSettings ??= LoadSandboxUserSettings();

        /// <summary>Writes the sandbox's user settings to the player prefs.</summary>
        public static void UpdateUserSettingsSandbox() =>
            PlayerPrefs.SetString(SANDBOX_USER_SETTINGS_PREF, JsonConvert.SerializeObject(SandboxUserSettings));

        private static Sandbox.SandboxUserSettings LoadSandboxUserSettings()
        {
            string json = PlayerPrefs.GetString(SANDBOX_USER_SETTINGS_PREF, "");
            return string.IsNullOrEmpty(json)
                ? new Sandbox.SandboxUserSettings()
                : JsonConvert.DeserializeObject<Sandbox.SandboxUserSettings>(json) ?? new Sandbox.SandboxUserSettings();
        }
    }
}
