namespace Handlers.MenuSceneHandlers
{
    public partial class MenuSceneHandler
    {
        /// <summary>The mode the menu keeps (UpdateGamemode), which quick play searches.</summary>
        public EGameMode GetSelectedGamemode() => selectedGamemode;
    }
}
