using Handlers.GameHandlers;

namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>The local participant (see local); none outside a game.</summary>
        public static LocalParticipant Local => local;

        public partial class LocalParticipant
        {
            /// <summary>The kind of thing the local player interacts with: the boat while riding one.</summary>
            public InteractableGroup CurrentInteractableGroup =>
                PlayerHandler.Instance.LocalPlayerView is { CurrentState: PlayerState.Boat } ? InteractableGroup.Boat : InteractableGroup.None;
        }
    }
}
