using Handlers.GameHandlers.PlayerHandlers;

namespace Managers
{
    /// <summary>
    /// Answers which role an entity plays.
    /// </summary>
    public static class PlayerRoles
    {
        public static RoleType GetPlayerRoleType(PlayableEntity entity)
        {
            return entity != null && entity.PlayerRole != null ? entity.PlayerRole.RoleType : RoleType.None;
        }
    }
}
