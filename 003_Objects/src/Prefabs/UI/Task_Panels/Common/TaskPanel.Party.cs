using System.Collections;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// A panel of the party game: the local player using it, the task's place in the player's list,
/// the aura icon shown while the task is to do, and the end of the task.
/// </summary>
public abstract partial class TaskPanel
{
    /// <summary>The local player using the panel.</summary>
    protected OwnedPlayerController controller;

    /// <summary>The icon that marks the task as the one to do.</summary>
    [SerializeField] protected GameObject ActiveAuraIcon;

    /// <summary>The panel's window, hidden when the task ends.</summary>
    [SerializeField] protected GameObject taskPanel;

    /// <summary>The task's number in the player's task list (its notice is "Task{n}Done").</summary>
    [SerializeField] protected int numberInList;

    /// <summary>Set once the task is done.</summary>
    protected bool isDone;

    /// <summary>The task is no longer highlighted: its aura icon goes and the player's aura takes its default colour.</summary>
    protected void StopHighlight()
    {
        if (ActiveAuraIcon != null)
            ActiveAuraIcon.SetActive(false);
        if (controller != null)
            controller.SetDefaultAuraColor();
    }

    /// <summary>The task is done: after the delay the task completes (or fails) and the panel closes.</summary>
    protected IEnumerator Done(float delay = 0f, bool success = true)
    {
        isDone = true;
        if (delay > 0f)
            yield return new WaitForSeconds(delay);
        if (success)
            CompleteTask();
        else
            FailAndClose();
    }
}
