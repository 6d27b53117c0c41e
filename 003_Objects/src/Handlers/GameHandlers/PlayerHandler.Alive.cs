using Handlers.GameHandlers.PlayerHandlers;

namespace Handlers.GameHandlers
{
    public partial class PlayerHandler
    {
        /// <summary>Whether the local player is alive.</summary>
        public bool playerIsAlive => PlayableEntity.Instance != null && !PlayableEntity.Instance.IsDead;
    }
}
