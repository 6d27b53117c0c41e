using Managers.GameManagers;

namespace Networking
{
    /// <summary>
    /// The match's state as the networked map objects read it.
    /// </summary>
    public class NetworkGameplayHandler
    {
        public static NetworkGameplayHandler Instance { get; } = new NetworkGameplayHandler();

        /// <summary>Whether a round is being played (the game manager is in game).</summary>
        public readonly NetworkVariable<bool> IsRoundStarted =
            new NetworkVariable<bool>(() => GameManager.Instance != null && GameManager.Instance.IsInGame());
    }
}
