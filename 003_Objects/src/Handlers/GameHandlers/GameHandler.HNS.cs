namespace Handlers.GameHandlers
{
    public partial class GameHandler
    {
        /// <summary>Seconds between the owl's sensor pings while a seeker is near.</summary>
        public float HnS_SensorSeconds_Outter = 1f;
    }
}
