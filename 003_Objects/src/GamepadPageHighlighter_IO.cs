using System.Collections.Generic;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;

/// <summary>
/// Highlights the page of tasks the gamepad is on: the tasks open, the last one on top; resetting
/// the page puts the selection back on the top task's first selectable.
/// </summary>
public class GamepadPageHighlighter_IO : Singleton<GamepadPageHighlighter_IO>
{
    /// <summary>A task on the page.</summary>
    public class PageTask
    {
        public TaskPanel task;
    }

    public readonly Stack<PageTask> Tasks = new Stack<PageTask>();

    public void ResetPage()
    {
        if (Tasks.Count == 0 || Tasks.Peek().task == null)
            return;
        UnityEngine.UI.Selectable first = Tasks.Peek().task.GetComponentInChildren<UnityEngine.UI.Selectable>();
        if (first != null)
            first.Select();
    }
}
