using System;
using Prefabs.UI.Task_Panels.Common;

namespace Objects
{
    public partial class GameTask
    {
        /// <summary>The kind of IO (task panel) the task opens; null when its panel has none.</summary>
        public Type IOType
        {
            get
            {
                TaskPanel panel = taskPanel != null ? taskPanel.GetComponentInChildren<TaskPanel>(true) : null;
                return panel != null ? panel.GetType() : null;
            }
        }
    }
}
