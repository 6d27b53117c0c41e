namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class PlayerController
    {
        /// <summary>The player's input controls.</summary>
        public PlayerControls controls = new PlayerControls();
    }
}
