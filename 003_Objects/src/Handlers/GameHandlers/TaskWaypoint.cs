using UnityEngine;

namespace Handlers.GameHandlers
{
    /// <summary>Where a marked task is, and the minimap marker that shows it.</summary>
    public class TaskWaypoint
    {
        public int markerIndex;
        public Vector2 position;
    }

    /// <summary>How a marked task is shown: its alert icon (0 is none).</summary>
    public class TaskDetails
    {
        public int iconIndex;
    }
}
