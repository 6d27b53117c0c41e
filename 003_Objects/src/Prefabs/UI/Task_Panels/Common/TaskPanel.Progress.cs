using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The panel's completion as the panel games track it: the finished flag, the completed view, the
/// task's done state and the progress shown.
/// </summary>
public abstract partial class TaskPanel
{
    /// <summary>Shown over the panel while its task is done.</summary>
    [SerializeField]
    protected GameObject completedPanel;

    /// <summary>Set once the panel's game is won (or found already done), so the game stops.</summary>
    protected bool taskFinished;

    /// <summary>The panel's game is finished (taskFinished).</summary>
    protected bool finished { get => taskFinished; set => taskFinished = value; }

    /// <summary>The panel's task is completed; setting it completes the task (once).</summary>
    protected bool taskCompleted
    {
        get => taskFinished;
        set
        {
            if (value && !taskFinished) CompleteTask();
            else taskFinished = value;
        }
    }

    /// <summary>The share of the panel's job done, 0 to 1.</summary>
    protected float taskProgress;

    /// <summary>Whether the panel's task was already completed.</summary>
    protected bool HasCompletedTask() => _task.IsComplete;

    /// <summary>The panel's task is completed.</summary>
    protected bool IsComplete => _task.IsComplete;

    /// <summary>The panel's game is won: the task completes and the panel closes, once.</summary>
    protected void CompleteTask()
    {
        if (taskFinished && _task.IsComplete)
            return;

        taskFinished = true;
        _task.CompleteTask();
        CompleteAndClose();
    }

    /// <summary>Sets the share of the panel's job done (0 to 1).</summary>
    protected void UpdateProgress(float progress) => taskProgress = Mathf.Clamp01(progress);

    /// <summary>Shows the completed view while the panel is finished and hides it otherwise.</summary>
    protected void ToggleCompleted()
    {
        if (completedPanel != null)
            completedPanel.SetActive(taskFinished);
    }

    /// <summary>Whether the panel is open and not on its way closed.</summary>
    protected bool IsActive => gameObject.activeInHierarchy && !IsClosing();

    /// <summary>Closes the panel together with the task panel window that holds it.</summary>
    protected void DeactivateWithParentTaskPanly()
    {
        if (parentTaskPanelHandler != null)
            parentTaskPanelHandler.Close(true);

        Close();
    }
}
