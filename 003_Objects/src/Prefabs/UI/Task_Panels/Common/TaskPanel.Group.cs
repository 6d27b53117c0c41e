using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>The task group a panel belongs to and the task box shown for it.</summary>
public abstract partial class TaskPanel
{
    /// <summary>The task box's height, in canvas units, before the safe area's scaling.</summary>
    protected const float TASK_HEIGHT = 140f;

    /// <summary>The panels' task boxes.</summary>
    protected static readonly TaskIndicator taskIndicator = new TaskIndicator();

    /// <summary>A task group, by name.</summary>
    public class TaskGroup
    {
        public string groupName;
    }

    /// <summary>The panel's task group: named after its task (or the panel when it has no task name).</summary>
    protected TaskGroup GetGroup() => new TaskGroup { groupName = string.IsNullOrEmpty(taskName) ? gameObject.name : taskName };
}
