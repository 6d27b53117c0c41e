namespace Handlers.GameHandlers
{
    public partial class GameHandler
    {
        /// <summary>Where the player is: playing, or in the shop.</summary>
        public enum GameMode
        {
            GAME,
            SHOP
        }

        public static GameMode gameMode = GameMode.GAME;
    }
}
