using System.Collections;
using UnityEngine;

namespace Handlers.GameHandlers.TaskHandlers
{
    /// <summary>
    /// The room a task panel is shown in (the player's canvas), and the end of the panel's task:
    /// the task completes and the panel closes.
    /// </summary>
    public partial class TaskPanelHandler
    {
        /// <summary>Where a task panel is shown: the player's canvas.</summary>
        public class TaskPanelRoom
        {
            private readonly TaskPanelHandler handler;

            public TaskPanelRoom(TaskPanelHandler handler) => this.handler = handler;

            /// <summary>The root canvas the panel is drawn on; null when the panel is on none.</summary>
            public Canvas PlayerCanvas
            {
                get
                {
                    Canvas canvas = handler.GetComponentInParent<Canvas>();
                    return canvas != null ? canvas.rootCanvas : null;
                }
            }
        }

        private TaskPanelRoom taskRoom;

        /// <summary>The room the panel is shown in.</summary>
        public TaskPanelRoom TaskRoom => taskRoom ??= new TaskPanelRoom(this);

        /// <summary>
        /// The task panel of the kind (the panel under the handler whose task id or name is the
        /// kind's name); false when the scene holds none.
        /// </summary>
        public static bool GetTaskPanel(Prefabs.UI.Panels.Faces.PanelType type, out Prefabs.UI.Task_Panels.Common.TaskPanel panel)
        {
            string name = type.ToString();
            foreach (TaskPanelHandler handler in FindObjectsOfType<TaskPanelHandler>(true))
            {
                if (handler.taskIdToSpawn != name && !handler.name.Contains(name)) continue;
                panel = handler.GetComponentInChildren<Prefabs.UI.Task_Panels.Common.TaskPanel>(true);
                if (panel != null) return true;
            }

            panel = null;
            return false;
        }

        /// <summary>The panel's task is done: the task completes, then after the close delay the panel hides.</summary>
        public IEnumerator TaskFinished()
        {
            if (parentTask != null)
            {
                parentTask.isInteracting = false;
                parentTask.Completed();
            }

            yield return new WaitForSeconds(Prefabs.UI.Task_Panels.Common.TaskPanel.DEFAULT_CLOSE_DELAY);
            Close(false);
        }
    }
}
