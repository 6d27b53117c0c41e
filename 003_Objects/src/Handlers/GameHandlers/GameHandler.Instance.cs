using Handlers.GameHandlers.PlayerHandlers;
using Managers;

namespace Handlers.GameHandlers
{
    public partial class GameHandler
    {
        /// <summary>The game scene's handler, set when it wakes.</summary>
        public static GameHandler Instance { get; private set; }

        /// <summary>The local player's entity.</summary>
        public PlayableEntity SelfPlayer => PlayerManager.LocalEntity;

        private void Awake() => Instance = this;
    }
}
