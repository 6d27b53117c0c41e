using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;

namespace Objects.PlayerRoles.Classic
{
    public partial class Ninja
    {
        /// <summary>The ids of the players holding the ninja role.</summary>
        public static List<string> Ninjas => PlayableEntity.PlayableEntities.Values
            .Where(e => e != null && e.PlayerRole is Ninja).Select(e => e.UserID).ToList();

        /// <summary>The players the ninja may pick from this round.</summary>
        private List<PlayableEntity> ninjaEntities = new List<PlayableEntity>();
    }
}
