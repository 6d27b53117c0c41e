namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class PlayerController
    {
        private bool inputDisabled;

        /// <summary>Whether the player's input moves and acts for it.</summary>
        public bool IsInputEnabled => !inputDisabled;

        /// <summary>Whether the player is busy (in a vent) and can't start an ability.</summary>
        public bool IsBusy => InVent;

        public void SetInputDisabled(bool disabled) => inputDisabled = disabled;
    }
}
