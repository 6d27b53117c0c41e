using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using UnityEngine;

namespace Objects.PlayerRoles
{
    /// <summary>
    /// Hands a role to a player: the role's component (the class registered for its role type)
    /// takes the place of the one it held, on every copy of the player.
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
            // The role plays on its holder's machine (where the holder's view is this client's); on another machine it
            // is off: the holder's role as the game reads it (its type, team and win), whose Start makes no buttons there.
            role.enabled = player.PhotonView == null || player.PhotonView.IsMine;
            role.Initialize(player);
            return role;
        }
    }
}
