using Handlers;
using Handlers.GameHandlers.PlayerHandlers;

namespace Utilities
{
    public static partial class Utilities
    {
        /// <summary>Whether the match being played is a Classic one.</summary>
        public static bool IsClassicMode() => GameModeController.CurrentGameMode == EGameMode.Classic;

        /// <summary>Whether the local player watches the match as a spectator.</summary>
        public static bool IsSpectating() => PlayerController.LocalPlayerController != null && PlayerController.LocalPlayerController.IsSpectator;
    }
}
