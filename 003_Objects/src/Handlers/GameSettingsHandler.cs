using System;
using System.Collections.Generic;
using System.Linq;
using Handlers.SettingsHandler;
using Photon.Pun;
using UnityEngine;

namespace Handlers
{
    /// <summary>
    /// The game's settings while a game is set up: each setting's value by name, the roles banned,
    /// the preset in use, where the settings were opened from, and the cached picks of the menus.
    /// </summary>
    public partial class GameSettingsHandler : Singleton<GameSettingsHandler>
    {
        /// <summary>Where the settings panel was opened from.</summary>
        public enum LaunchContext
        {
            MENU,
            MATCHMAKING,
            LOBBY,
            PARTY,
            DEBUG
        }

        /// <summary>A setting's description: its id, kind, category and the values its options stand for.</summary>
        [Serializable]
        public class SettingsObject
        {
            public enum SettingType
            {
                BOOLEAN,
                INTEGER,
                FLOAT,
                OPTIONS
            }

            public string settingID;
            public SettingType settingType;
            public int categoryIndex;
            public float[] optionsIndices = new float[0];
        }

        /// <summary>Raised when a preset is picked.</summary>
        public static event Action OnSelectPreset;

        /// <summary>Raised when a setting's value changes.</summary>
        public static event Action OnSettingsUpdated;

        /// <summary>The name of the preset in use.</summary>
        public static string CurrentPresetName = "";

        /// <summary>Whether the preset in use was picked by the player (not by the map).</summary>
        public static bool RuntimePresetSelected;

        /// <summary>The map the settings are for.</summary>
        public static EMap CurrentMapConfig = EMap.None;

        private readonly Dictionary<string, float> settings = new Dictionary<string, float>();
        private readonly Dictionary<string, bool> bans = new Dictionary<string, bool>();

        public LaunchContext launchContext = LaunchContext.MENU;

        /// <summary>The id of the preset loaded last.</summary>
        public string CurrentPresetId;

        /// <summary>The settings' descriptions, by setting index.</summary>
        public List<SettingsObject> cachedSettings = new List<SettingsObject>();

        public float cachedAdaptiveValue;
        public float cachedFillWithBotsValue;
        public int cachedGameMapIndex;
        public int cachedGameModeIndex;

        /// <summary>The number of built-in presets.</summary>
        public static int AvailableSettingsPresets => GameDataManager.SettingsPresetConfigs.Prefabs.Count;

        /// <summary>The built-in presets' shown names.</summary>
        public static Dictionary<SettingsPresetConfig, string> SettingsPresetNameMapping =>
            GameDataManager.SettingsPresetConfigs.Prefabs.ToDictionary(p => p, p => p.Name);

        /// <summary>The kind of game each built-in preset is for.</summary>
        public static Dictionary<SettingsPresetConfig, GameMode> SettingsPresetGameModeConfigMapping =>
            GameDataManager.SettingsPresetConfigs.Prefabs.ToDictionary(p => p, p => p.GameMode);

        /// <summary>The key a built-in preset is stored under: its id, else its name.</summary>
        public static string GetSettingsProfileString(SettingsPresetConfig preset) =>
            !string.IsNullOrEmpty(preset.Id) ? preset.Id : preset.Name;

        /// <summary>Picks the named preset and tells the panels.</summary>
        public static void SelectPreset(string presetName, bool byPlayer)
        {
            CurrentPresetName = presetName;
            RuntimePresetSelected = byPlayer;
            OnSelectPreset?.Invoke();
        }

        public IReadOnlyDictionary<string, float> GetAllSettings() => settings;

        public IReadOnlyDictionary<string, bool> GetAllBans() => bans;

        public void SetCurrentSetting(string settingName, float value)
        {
            settings[settingName] = value;
            OnSettingsUpdated?.Invoke();
        }

        /// <summary>Bans the role (or lifts the ban).</summary>
        public void SetBan(string role, bool banned)
        {
            bans[role] = banned;
            OnSettingsUpdated?.Invoke();
        }

        /// <summary>The setting's value, or the fallback when it has none.</summary>
        public float GetSetting(string settingName, float fallback = 0f) =>
            settings.TryGetValue(settingName, out float value) ? value : fallback;

        /// <summary>The settings shown on the panels (their objects in the scene).</summary>
        public IEnumerable<SettingObjectHandler> GetSettingsObjects() => FindObjectsOfType<SettingObjectHandler>(true);

        /// <summary>The role ban toggles of the panels, by role.</summary>
        public Dictionary<string, GameObject> GetBannedRoleObjects()
        {
            var objects = new Dictionary<string, GameObject>();
            foreach (var toggle in FindObjectsOfType<UIToggleButtonHandler>(true))
                if (toggle.isRoleBan && !string.IsNullOrEmpty(toggle.GetSettingName))
                    objects[toggle.GetSettingName] = toggle.gameObject;
            return objects;
        }

        /// <summary>Whether this client may change the game's settings (it hosts the room, or is not in one).</summary>
        public bool HasHostPermissions() => !PhotonNetwork.InRoom || PhotonNetwork.IsMasterClient;
    }
}
