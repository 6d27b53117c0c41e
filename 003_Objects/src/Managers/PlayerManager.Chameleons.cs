using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;

namespace Managers
{
    public partial class PlayerManager
    {
        /// <summary>The chameleons among the other players, by their number in the room.</summary>
        public static Dictionary<byte, RemotePlayer> ChameleonsList =>
            PlayableEntity.PlayableEntities.Values.OfType<RemotePlayer>()
                .Where(player => player != null && player.IsChameleon)
                .GroupBy(player => player.PlayerId)
                .ToDictionary(group => group.Key, group => group.First());
    }
}
