namespace Handlers.GameHandlers
{
    public partial class GameHandler
    {
        /// <summary>The running game's manager.</summary>
        public static Managers.GameManagers.GameManager GameManager => Managers.GameManagers.GameManager.Instance;
    }
}
