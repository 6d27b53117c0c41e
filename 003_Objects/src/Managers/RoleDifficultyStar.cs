using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Objects.PlayerRoles;

namespace Managers
{
    /// <summary>
    /// The roles' difficulty stars: how hard each role is to play, as its role class declares it.
    /// </summary>
    public class RoleDifficultyStar
    {
        private readonly Dictionary<RoleType, int> stars = new Dictionary<RoleType, int>();

        /// <summary>
        /// The stars of the role: the difficulty its role class declares (read without making the
        /// role); 0 when the type has no role class.
        /// </summary>
        public int GetStarRoleDifficulty(RoleType role)
        {
            if (stars.TryGetValue(role, out int difficulty))
                return difficulty;
            Type roleClass = role.GetRoleClass();
            difficulty = roleClass == null || roleClass.IsAbstract ? 0 : ((GGDRole)RuntimeHelpers.GetUninitializedObject(roleClass)).Difficulty;
            stars[role] = difficulty;
            return difficulty;
        }
    }
}
