using Managers.GameManagers;

namespace Core
{
    /// <summary>
    /// The running game as the global state holds it: the map loaded, and the manager that runs the
    /// map's functions.
    /// </summary>
    public partial class GlobalState
    {
        public static GlobalState GetInstance() => Instance;

        public RunningGame GameState { get; } = new RunningGame();

        public MapFunctions FunctionMap { get; } = new MapFunctions();

        /// <summary>The game being played: its map (null while none is loaded).</summary>
        public class RunningGame
        {
            public MapManager Map => MapManager.HasInstance ? MapManager.Instance : null;
        }

        /// <summary>What runs the map's functions: the gameplay map's manager (null in menus).</summary>
        public class MapFunctions
        {
            public GameplayMapManager gameplayMapManager => GameplayMapManager.Instance;
        }
    }
}
