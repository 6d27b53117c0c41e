namespace Handlers.GameHandlers
{
    /// <summary>
    /// Whether the local user watches the match as a spectator, or was eliminated from it.
    /// </summary>
    public partial class GameHandler
    {
        public static bool IsSpectator;
        public static bool LocalIsEliminated;
    }
}
