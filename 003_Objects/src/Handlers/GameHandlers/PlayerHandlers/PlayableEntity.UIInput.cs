using Managers.GameManagers;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public abstract partial class PlayableEntity
    {
        /// <summary>The UI input of the player (the game's, which the local player drives).</summary>
        public UIInputManager UIInputManager => GameManager.Instance != null ? GameManager.Instance.UIInputManager : null;
    }
}
