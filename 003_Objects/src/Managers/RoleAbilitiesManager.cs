using System.Collections.Generic;
using Objects;

namespace Managers
{
    /// <summary>
    /// Gives each role's abilities, read once from the main manager's role icons.
    /// </summary>
    public class RoleAbilitiesManager : Singleton<RoleAbilitiesManager>
    {
        public readonly Dictionary<RoleType, RoleAbilityInfo[]> roleAbilities = new();

        public void SetupRoleAbilityInfoAccessor()
        {
            roleAbilities.Clear();
            RoleIconData data = MainManager.I.roleIconData;
            if (data == null || data.roleIcons == null) return;
            foreach (KeyValuePair<RoleType, RoleIcon> pair in data.roleIcons)
                roleAbilities[pair.Key] = pair.Value.abilities;
        }
    }
}
