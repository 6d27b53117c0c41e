using System.Collections.Generic;

namespace Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers
{
    /// <summary>
    /// The sabotages under way in each room: each sabotage's state and how long it lasts.
    /// </summary>
    public partial class SabotageManager : Singleton<SabotageManager>
    {
        /// <summary>
        /// A sabotage's state and duration (seconds).
        /// </summary>
        public class SabotageTask
        {
            public int state;
            public float duration;
        }

        public readonly Dictionary<string, Dictionary<string, SabotageTask>> rooms = new Dictionary<string, Dictionary<string, SabotageTask>>();

        public void AddOrUpdateTask(string room, string sabotage, int state, float duration)
        {
            if (!rooms.TryGetValue(room, out var tasks))
                rooms[room] = tasks = new Dictionary<string, SabotageTask>();
            tasks[sabotage] = new SabotageTask { state = state, duration = duration };
        }
    }
}
