namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>The game's input manager (its devices and schemes).</summary>
        public InputManager InputManager => InputManager.Instance;
    }
}
