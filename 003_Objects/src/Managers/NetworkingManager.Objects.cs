using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers
{
    public partial class NetworkingManager
    {
        /// <summary>
        /// The networked object of the player with the id (its entity's object); false and null
        /// when no such player is in the game.
        /// </summary>
        public bool TryGetNetworkObject(string playerId, out GameObject networkObject)
        {
            networkObject = null;
            if (string.IsNullOrEmpty(playerId))
                return false;
            if (PlayableEntity.PlayableEntities.TryGetValue(playerId, out PlayableEntity entity) && entity != null)
                networkObject = entity.gameObject;
            return networkObject != null;
        }
    }
}
