using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Handlers.SettingsHandler
{
    /// <summary>A built-in settings preset: its id, shown name and the kind of game it is for.</summary>
    public class SettingsPresetConfig
    {
        public string Id;
        public string Name;
        public GameMode GameMode;
    }

    /// <summary>The built-in settings presets.</summary>
    public class SettingsPresetConfigs
    {
        public List<SettingsPresetConfig> Prefabs = new List<SettingsPresetConfig>();
    }

    /// <summary>A set of role descriptions, looked up by role.</summary>
    public class RoleConfigs
    {
        public List<RoleConfigMapping> Configs = new List<RoleConfigMapping>();

        /// <summary>The role's description, or null when the set has none for it.</summary>
        public RoleConfigMapping GetConfig(RoleType role) => Configs.FirstOrDefault(c => c != null && c.Role == role);

        /// <summary>The role's description, or null (the default) when the set has none for it.</summary>
        public RoleConfigMapping GetConfigOrDefault(RoleType role) => GetConfig(role);
    }
}
