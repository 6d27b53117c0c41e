using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Classic
{
    /// <summary>
    /// A goose that studies the others; a morphling can't take a scientist's look.
    /// </summary>
    [Preserve]
    [RegisterRole(RoleType.Scientist)]
    public class Scientist : Goose
    {
        /// <summary>The ids of the players holding the scientist role.</summary>
        public static List<string> Scientists => PlayableEntity.PlayableEntities.Values
            .Where(e => e != null && e.PlayerRole is Scientist).Select(e => e.UserID).ToList();

        public override string Name => RoleType.Scientist.LocalizedRoleName();
        public override string SpotlightText => RoleType.Scientist.LocalizedRoleDescription();
    }
}
