namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class UIHandler
    {
        private GameUIHandler gameUI;

        /// <summary>The game UI under the HUD (added the first time it is asked for).</summary>
        public GameUIHandler GameUI => gameUI != null ? gameUI
            : gameUI = GetComponentInChildren<GameUIHandler>() ?? gameObject.AddComponent<GameUIHandler>();
    }
}
