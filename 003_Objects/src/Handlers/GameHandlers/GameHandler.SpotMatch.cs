namespace Handlers.GameHandlers
{
    public partial class GameHandler
    {
        /// <summary>The spot match being played; null in any other match.</summary>
        public SpotMatch CurrentSpotMatch;
    }
}
