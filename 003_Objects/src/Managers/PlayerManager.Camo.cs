using Handlers.GameHandlers.PlayerHandlers;

namespace Managers
{
    public partial class PlayerManager
    {
        /// <summary>The local player's entity (null before it has spawned).</summary>
        public PlayableEntity GetMyPlayer() => LocalPlayer;

        /// <summary>A reference to the player with the id; false and null when no such player is in the game.</summary>
        public bool TryGetPlayerById(string playerId, out EntityReference player)
        {
            player = null;
            if (string.IsNullOrEmpty(playerId) || !PlayableEntity.PlayableEntities.TryGetValue(playerId, out PlayableEntity entity) || entity == null)
                return false;
            player = entity;
            return true;
        }
    }
}
