using Handlers.GameHandlers.PlayerHandlers;

namespace Handlers.GameHandlers
{
    public partial class BodyHandler
    {
        /// <summary>The record of the player whose body this is; null when that player has left.</summary>
        public PlayerData Owner => PlayableEntity.TryGetEntity(bodyUserId, out PlayableEntity entity) ? entity.Data : null;

        /// <summary>How the body's player died.</summary>
        public EDeathReason CauseOfDeath = EDeathReason.None;

        /// <summary>Whether the running sabotage took the body.</summary>
        public bool IsThisBodySabotaged;
    }
}
