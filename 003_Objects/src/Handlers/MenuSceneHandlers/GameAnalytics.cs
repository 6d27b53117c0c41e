using System;

namespace Handlers.MenuSceneHandlers
{
    /// <summary>The menu panels' analytics: when the player entered the panel open now.</summary>
    public class GameAnalytics
    {
        public static GameAnalytics Instance { get; } = new GameAnalytics();

        public DateTime EnteringTime { get; private set; }

        public TimeSpan TimeInPanel => DateTime.UtcNow - EnteringTime;

        public void SetEnteringTime() => EnteringTime = DateTime.UtcNow;
    }
}
