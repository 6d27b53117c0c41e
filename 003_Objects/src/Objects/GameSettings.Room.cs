using System;
using System.Collections.Generic;
using System.Linq;

namespace Objects
{
    /// <summary>The setting groups a setting name belongs to.</summary>
    public enum SettingCategory
    {
        ConfigurableGameSettings,
        RoleSettingsParents,
        RoleSettingsChildren
    }

    /// <summary>
    /// The settings as a room holds them: the map and mode, the numbers of each side, the room's
    /// switches, each role's settings, the mode's additional settings and the teams of a custom
    /// Tastes Like Chicken game; and the flat map of all of them, by name, that the settings panel
    /// reads and sends.
    /// </summary>
    public partial class GameSettings
    {
        /// <summary>The teams of a custom Tastes Like Chicken game: each role, by the number of it.</summary>
        [Serializable]
        public class CustomTLCTeams
        {
            public Dictionary<RoleType, int> Team1 = new Dictionary<RoleType, int>();
            public Dictionary<RoleType, int> Team2 = new Dictionary<RoleType, int>();
        }

        /// <summary>The settings every mode has before its role and additional settings.</summary>
        public const int COMMON_NON_ROLE_SETTING_COUNT = 14;

        /// <summary>The names of the settings that assign a target on their own start with this.</summary>
        public const string TARGET_AUTO_ASSIGN_PREFIX = "AutoAssign";

        private static readonly string[] ConfigurableSettingNames =
        {
            "NumberOfImposters", "NumberOfCitizenTeamRoles", "NumberOfNeutralTeamRoles", "NumberOfDucks", "NumberOfNeutrals",
            "ProximityChat", "RoleReveal", "DisableSpectators", "AutoKick", "MaxPlayers", "OpeningStatements", "DraftTimer", "AllowBannedRoles"
        };

        public EGameMap CurrentGameMap = EGameMap.TBD;
        public int NumberOfCitizenTeamRoles = 2;
        public bool AllowBannedRoles;
        public List<RoleSetting> RoleSettings = new List<RoleSetting>();
        public string[] AdditionalSettings = new string[0];
        public float[] AdditionalSettingValues = new float[0];
        public string[] DefaultAdditionalSettings = new string[0];
        public float[] DefaultAdditionalSettingValues = new float[0];
        public CustomTLCTeams CustomTLC = new CustomTLCTeams();

        public GameSettings()
        {
        }

        /// <summary>A copy of the other settings (its lists copied too).</summary>
        public GameSettings(GameSettings other)
        {
            foreach (var field in typeof(GameSettings).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                field.SetValue(this, field.GetValue(other));
            RoleSettings = other.RoleSettings.Select(role => role.Copy()).ToList();
            AdditionalSettings = (string[])other.AdditionalSettings.Clone();
            AdditionalSettingValues = (float[])other.AdditionalSettingValues.Clone();
            DefaultAdditionalSettings = (string[])other.DefaultAdditionalSettings.Clone();
            DefaultAdditionalSettingValues = (float[])other.DefaultAdditionalSettingValues.Clone();
        }

        public EGameMode CurrentGameMode { get => gameMode; set => gameMode = value; }
        public int MaxPlayers { get => maxPlayers; set => maxPlayers = value; }
        public int NumberOfImposters { get => impostorsNumber; set => impostorsNumber = value; }
        public int NumberOfNeutralTeamRoles { get => neutralsNumber; set => neutralsNumber = value; }
        public int NumberOfDucks { get => inGameDucks; set => inGameDucks = value; }
        public int NumberOfNeutrals { get => inGameNeutrals; set => inGameNeutrals = value; }
        public bool ProximityChat { get => proximityChat; set => proximityChat = value; }
        public bool RoleReveal { get => roleReveal; set => roleReveal = value; }
        public bool DisableSpectators { get => disableSpectators; set => disableSpectators = value; }
        public bool AutoKick { get => autoKick; set => autoKick = value; }
        public bool OpeningStatements { get => openingStatements; set => openingStatements = value; }
        public int DraftTimer { get => draftTimer; set => draftTimer = value; }

        /// <summary>The roles with settings.</summary>
        public List<RoleSetting> AdvancedRoleSettings => RoleSettings;

        /// <summary>Every setting by name: the common ones, four per role, then the additional ones.</summary>
        public Dictionary<string, float> Settings
        {
            get
            {
                var settings = new Dictionary<string, float>
                {
                    { "CurrentGameMap", (float)CurrentGameMap }, { "CurrentGameMode", (float)CurrentGameMode },
                    { "NumberOfImposters", NumberOfImposters }, { "NumberOfCitizenTeamRoles", NumberOfCitizenTeamRoles },
                    { "NumberOfNeutralTeamRoles", NumberOfNeutralTeamRoles }, { "NumberOfDucks", NumberOfDucks },
                    { "NumberOfNeutrals", NumberOfNeutrals }, { "ProximityChat", ProximityChat ? 1 : 0 },
                    { "RoleReveal", RoleReveal ? 1 : 0 }, { "DisableSpectators", DisableSpectators ? 1 : 0 },
                    { "AutoKick", AutoKick ? 1 : 0 }, { "MaxPlayers", MaxPlayers },
                    { "OpeningStatements", OpeningStatements ? 1 : 0 }, { "DraftTimer", DraftTimer },
                    { "AllowBannedRoles", AllowBannedRoles ? 1 : 0 },
                };
                foreach (var role in RoleSettings)
                {
                    settings[$"{role.Type} minPlayers"] = role.MinPlayersCap;
                    settings[$"{role.Type} maxPlayers"] = role.MaxPlayersCap;
                    settings[$"{role.Type} minRP"] = role.MinRP;
                    settings[$"{role.Type} numOfRolePointsNeeded"] = role.NumOfRolePointsNeeded;
                }
                for (int i = 0; i < AdditionalSettings.Length && i < AdditionalSettingValues.Length; i++)
                    settings[AdditionalSettings[i]] = AdditionalSettingValues[i];
                return settings;
            }
        }

        /// <summary>Sets a setting by its name in Settings (a common one, a role's, or an additional one).</summary>
        public void SetValue(string name, float value)
        {
            switch (name)
            {
                case "CurrentGameMap": CurrentGameMap = (EGameMap)(int)value; return;
                case "CurrentGameMode": CurrentGameMode = (EGameMode)(int)value; return;
                case "NumberOfImposters": NumberOfImposters = (int)value; return;
                case "NumberOfCitizenTeamRoles": NumberOfCitizenTeamRoles = (int)value; return;
                case "NumberOfNeutralTeamRoles": NumberOfNeutralTeamRoles = (int)value; return;
                case "NumberOfDucks": NumberOfDucks = (int)value; return;
                case "NumberOfNeutrals": NumberOfNeutrals = (int)value; return;
                case "ProximityChat": ProximityChat = value != 0; return;
                case "RoleReveal": RoleReveal = value != 0; return;
                case "DisableSpectators": DisableSpectators = value != 0; return;
                case "AutoKick": AutoKick = value != 0; return;
                case "MaxPlayers": MaxPlayers = (int)value; return;
                case "OpeningStatements": OpeningStatements = value != 0; return;
                case "DraftTimer": DraftTimer = (int)value; return;
                case "AllowBannedRoles": AllowBannedRoles = value != 0; return;
            }
            string[] parts = name.Split(' ');
            if (parts.Length == 2 && Enum.TryParse(parts[0], out RoleType type))
            {
                var role = GetRoleSetting(type);
                if (role == null)
                    RoleSettings.Add(role = new RoleSetting { Type = type });
                switch (parts[1])
                {
                    case "minPlayers": role.MinPlayersCap = (int)value; return;
                    case "maxPlayers": role.MaxPlayersCap = (int)value; return;
                    case "minRP": role.MinRP = (int)value; return;
                    case "numOfRolePointsNeeded": role.NumOfRolePointsNeeded = (int)value; return;
                }
            }
            int index = Array.IndexOf(AdditionalSettings, name);
            if (index < 0)
            {
                // A mode's own setting the settings don't hold yet joins their additional ones.
                AdditionalSettings = AdditionalSettings.Append(name).ToArray();
                AdditionalSettingValues = AdditionalSettingValues.Append(value).ToArray();
            }
            else if (index < AdditionalSettingValues.Length)
                AdditionalSettingValues[index] = value;
        }

        /// <summary>The settings' names, in order.</summary>
        public IEnumerable<string> Keys => Settings.Keys.OrderBy(key => key, StringComparer.Ordinal);

        public float GetValue(string name) => Settings.TryGetValue(name, out float value) ? value : 0f;

        /// <summary>The role's settings, or none.</summary>
        public RoleSetting GetRoleSetting(RoleType type) => RoleSettings.Find(role => role.Type == type);

        /// <summary>
        /// The role points a role takes by default in the mode: one, and two for a forced mode's
        /// roles when forced counts.
        /// </summary>
        public static int GetRoleSettingDefault(RoleType type, EGameMode mode, bool forced = false) =>
            forced && mode == EGameMode.Forced13A ? 2 : 1;

        /// <summary>The names of the settings in the group.</summary>
        public static IEnumerable<string> GetSettingNamesFromCategory(SettingCategory category) => category switch
        {
            SettingCategory.ConfigurableGameSettings => ConfigurableSettingNames,
            SettingCategory.RoleSettingsParents => Enum.GetNames(typeof(RoleType)).Select(name => $"{name} numOfRolePointsNeeded"),
            _ => Enum.GetNames(typeof(RoleType)).SelectMany(name => new[] { $"{name} minPlayers", $"{name} maxPlayers", $"{name} minRP" }),
        };
    }
}
