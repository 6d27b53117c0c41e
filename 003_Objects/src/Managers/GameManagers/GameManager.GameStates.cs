namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>Whether the running game is in that state; false with no game.</summary>
        public static bool IsGameState(GameState state) => Instance != null && Instance.gameState == state;
    }
}
