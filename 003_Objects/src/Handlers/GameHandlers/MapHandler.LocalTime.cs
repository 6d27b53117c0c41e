namespace Handlers.GameHandlers
{
    public partial class MapHandler
    {
        /// <summary>Whether the map runs on this client's own clock (a local game) rather than the room's.</summary>
        public static bool UseLocalTime;
    }
}
