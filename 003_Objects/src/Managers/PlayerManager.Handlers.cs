using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;

namespace Managers
{
    public partial class PlayerManager
    {
        /// <summary>The match's entities by user id.</summary>
        public static Dictionary<string, PlayableEntity> PlayerList => PlayableEntity.PlayableEntities;

        /// <summary>
        /// The real (not fake) players who are alive, but those whose role is one of the excluded
        /// (none excluded when null).
        /// </summary>
        public static PlayableEntity[] GetAllHumanReadyAlive(RoleType[] excludedRoles) =>
            PlayerList.Values
                .Where(entity => entity != null && entity.IsAlive && !entity.IsFake)
                .Where(entity => excludedRoles == null || !excludedRoles.Contains(entity.GetRoleType))
                .ToArray();
    }
}
