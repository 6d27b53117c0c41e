namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>Whether the game is paused, and whether the main menu is shown rather than a match.</summary>
        public PauseMenu.PauseState pauseState;
        public bool isMainMenu;
    }
}
