using System.Collections.Generic;
using System.Linq;

namespace Handlers.SettingsHandler
{
    /// <summary>
    /// The roles that can be given out and the chances they are given with.
    /// </summary>
    public static class RoleAssigningHandler
    {
        public static readonly HashSet<RoleType> ValidRoleTypes = new HashSet<RoleType>();

        /// <summary>When set, a preset picked at runtime wins over the one of the current map.</summary>
        public static bool ReloadPresetOverride;

        /// <summary>The sum of the chances of the valid roles (from the settings' role descriptions).</summary>
        public static float TotalChance =>
            ValidRoleTypes.Select(role => GameDataManager.SettingsRoleConfigs.GetConfigOrDefault(role))
                .Where(config => config != null && config.ChangeChance > 0)
                .Sum(config => config.ChangeChance);
    }
}
