using System.Collections.Generic;
using System.Linq;
using Objects;

namespace Handlers.GameHandlers.TaskHandlers
{
    /// <summary>
    /// The player's tasks, those of them marked on the minimap, and the waypoints and icons the
    /// minimap shows for the marked ones.
    /// </summary>
    public partial class EntityTaskComponent
    {
        public List<GameTask> tasks = new List<GameTask>();

        public List<GameTask> currentTasksMarked = new List<GameTask>();

        public bool hasTasks => tasks.Count > 0;

        /// <summary>A waypoint for each marked task, on the marker of its place in the list.</summary>
        public TaskWaypoint[] waypoints => currentTasksMarked
            .Select((task, index) => new TaskWaypoint { markerIndex = index, position = task.taskObject != null ? (UnityEngine.Vector2)task.taskObject.transform.position : default })
            .ToArray();

        /// <summary>The icon of each marked task: 2 for a sabotage, 1 for any other task.</summary>
        public TaskDetails[] details => currentTasksMarked
            .Select(task => new TaskDetails { iconIndex = task.isSabotage ? 2 : 1 })
            .ToArray();
    }
}
