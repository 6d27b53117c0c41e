using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using UnityEngine;

namespace Objects.PlayerRoles
{
    /// <summary>
    /// Hands a role to a player: the role's component (the class registered for its role type)
    /// takes the place of the one it held.
    /// </summary>
    public static class RoleAssigner
    {
        /// <summary>The player's new role of that type; null when no class is registered for it.</summary>
        public static GGDRole ChangePlayerRole(PlayableEntity player, RoleType type)
        {
            if (player == null || !PlayerRolesManager.RoleMap.TryGetValue(type, out var roleClass)) return null;

            var previous = player.PlayerRole;
            if (previous != null) Object.Destroy(previous);

            var role = (GGDRole)player.gameObject.AddComponent(roleClass);
            role.Initialize(player);
            return role;
        }
    }
}
