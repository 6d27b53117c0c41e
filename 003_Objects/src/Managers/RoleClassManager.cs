using System;
using Handlers.GameHandlers.PlayerHandlers;
using Objects.PlayerRoles;

namespace Managers
{
    /// <summary>The local player's role and looks, and the role types as the roles' dictionary knows them.</summary>
    public class RoleClassManager
    {
        /// <summary>The looks of a player (its colour, cosmetics and side).</summary>
        public class PlayerLooks
        {
            private readonly Func<PlayableEntity> entity;

            public PlayerLooks(Func<PlayableEntity> entity) => this.entity = entity;

            public int PlayerColour => entity() != null ? entity().ColorId : 0;
            public string Clothes => entity()?.Cosmetics?.Clothes;
            public string Hat => entity()?.Cosmetics?.Hat;
            public string Eyes => entity()?.Cosmetics?.Eyes;
            public bool FacingRight => entity() == null || entity().FacingRight;
        }

        public static RoleClassManager Instance { get; } = new RoleClassManager();

        public GGDRole localPlayerRole => PlayableEntity.Instance != null ? PlayableEntity.Instance.PlayerRole : null;

        public readonly PlayerLooks localPlayerProps = new PlayerLooks(() => PlayableEntity.Instance);

        /// <summary>The role type as the roles' dictionary has it: a type with no role falls back to Crewmate.</summary>
        public static RoleType ObtainCorrectRoleType(RoleType roleType) =>
            PlayerManagers.PlayerRolesManager.RoleMap.ContainsKey(roleType) ? roleType : RoleType.Crewmate;
    }
}
