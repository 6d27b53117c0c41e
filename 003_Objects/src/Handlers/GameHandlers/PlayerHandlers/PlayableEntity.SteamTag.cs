namespace Handlers.GameHandlers.PlayerHandlers
{
    public abstract partial class PlayableEntity
    {
        /// <summary>The tag last stamped on the player (the name of the tutorial waypoint reached).</summary>
        public string SteamTag;
    }
}
