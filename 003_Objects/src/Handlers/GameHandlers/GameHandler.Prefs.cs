namespace Handlers.GameHandlers
{
    public partial class GameHandler
    {
        public static GameHandler instance => Instance;

        /// <summary>The names the player's settings are saved under.</summary>
        public readonly PlayerPrefNames playerPrefNames = new PlayerPrefNames();
    }
}
