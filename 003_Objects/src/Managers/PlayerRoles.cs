using System;
using Handlers.GameHandlers.PlayerHandlers;

namespace Managers
{
    /// <summary>
    /// Answers which role an entity plays: each role class is named after its RoleType.
    /// </summary>
    public static class PlayerRoles
    {
        public static RoleType GetPlayerRoleType(PlayableEntity entity)
        {
            if (entity == null || entity.PlayerRole == null)
                return RoleType.None;
            return Enum.TryParse(entity.PlayerRole.GetType().Name, out RoleType roleType) ? roleType : RoleType.None;
        }
    }
}
