using System;
using System.Collections.Generic;
using System.Linq;
using Managers.SettingsManagers;

namespace Managers.SettingsManagers
{
    /// <summary>
    /// The names of the role settings.
    /// </summary>
    public enum GameSetting
    {
        DuelingDodo_RevealThreshold
    }

    /// <summary>
    /// A role setting's value.
    /// </summary>
    public class RoleSettingValue
    {
        public float Value;

        public float GetValueAsFloat() => Value;

        public int GetValueAsInt() => (int)Value;
    }

    /// <summary>
    /// One role's settings by name; a setting the room didn't set reads as its default.
    /// </summary>
    public class RoleSettingsData
    {
        /// <summary>The defaults: the dueling dodo is revealed after 6 tasks.</summary>
        private static readonly Dictionary<GameSetting, float> defaults = new Dictionary<GameSetting, float>
        {
            { GameSetting.DuelingDodo_RevealThreshold, 6f }
        };

        private readonly Dictionary<GameSetting, RoleSettingValue> settings = new Dictionary<GameSetting, RoleSettingValue>();

        public RoleSettingsData(RoleType role) => Role = role;

        public RoleType Role { get; }

        public RoleSettingValue GetSettingByName(GameSetting setting)
        {
            if (!settings.TryGetValue(setting, out var value))
                settings[setting] = value = new RoleSettingValue { Value = defaults.TryGetValue(setting, out var d) ? d : 0f };
            return value;
        }
    }

    /// <summary>
    /// The room's gameplay settings.
    /// </summary>
    public class GameplaySettings
    {
        /// <summary>Seconds the intro cutscene lasts.</summary>
        public float IntroCutscene = 10f;

        private List<RoleSettingsData> roleSettings;

        /// <summary>Every role's settings, indexed by the role type's value.</summary>
        public List<RoleSettingsData> GetAllRoleSettings() =>
            roleSettings ??= Enumerable.Range(0, Enum.GetValues(typeof(RoleType)).Cast<int>().Max() + 1)
                .Select(i => new RoleSettingsData((RoleType)i)).ToList();
    }

    /// <summary>
    /// The settings the room plays with.
    /// </summary>
    public class GameSettingsData
    {
        public GameplaySettings Gameplay = new GameplaySettings();
    }
}

namespace Data
{
    public partial class DataManager
    {
        /// <summary>The settings the room plays with.</summary>
        public static GameSettingsData Settings { get; set; } = new GameSettingsData();
    }
}
