/*
 * Relays the current GameManager's OnGameStart to a static event while this component is enabled.
 * It remembers the manager it subscribed to, so OnDisable unsubscribes from that same one.
 */
using System;
using Managers.GameManagers;

namespace Handlers.GameHandlers
{
    public partial class GameHandler
    {
        /// <summary>Raised when the match starts (the game manager's OnGameStart), for the scene's objects.</summary>
        public static event Action onGameStarted;

        private GameManager startedSource;

        private void OnEnable()
        {
            // If no manager exists at enable time, nothing is hooked until the next enable.
            startedSource = GameManager.Instance;
            if (startedSource != null)
                startedSource.OnGameStart += RaiseGameStarted;
        }

        private void OnDisable()
        {
            if (startedSource != null)
                startedSource.OnGameStart -= RaiseGameStarted;
            startedSource = null;
        }

        private static void RaiseGameStarted() => onGameStarted?.Invoke();
    }
}
