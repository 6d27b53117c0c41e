using System;

namespace Managers.GameManagers
{
    public partial class NPCManager
    {
        private GameLog lastGameLog;

        /// <summary>
        /// The latest log of the game the NPCs keep: when it was written, on the game's virtual clock. Until one is
        /// set, it reads the present moment.
        /// </summary>
        public GameLog mostRecentGameLog
        {
            get => lastGameLog ?? new GameLog(TimeProvider.UnscaledVirtualClock.UtcNow);
            set => lastGameLog = value;
        }

        /// <summary>A log of the game: when it was written, on the virtual clock.</summary>
        public class GameLog
        {
            public GameLog(DateTime time) => virtualTime = new ClockTime(time);

            public ClockTime virtualTime { get; }
        }
    }
}
