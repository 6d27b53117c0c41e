using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The tutorial of a panel: where its pointer shows (its own place, or a position the panel
/// overrides it with), the checkmark of a task already done, and the task's completion.
/// </summary>
public abstract partial class TaskPanel
{
    /// <summary>Which carnival task the panel is (set by the panel as it opens).</summary>
    protected TaskManager.Carnival.TaskType taskType;

    /// <summary>Whether the tutorial pointer shows at overridenTutorialPositionTransform instead of its own place.</summary>
    [SerializeField] protected bool overrideTutorialPosition;

    [SerializeField] protected Transform overridenTutorialPositionTransform;

    /// <summary>The checkmark shown on a panel whose task was already done.</summary>
    [SerializeField] protected GameObject tutorialCheckmark;

    /// <summary>Shows the checkmark when the panel's task was already done, and hides it otherwise.</summary>
    protected void ShowTutorialCheckmark()
    {
        if (tutorialCheckmark != null)
            tutorialCheckmark.SetActive(HasCompletedTask());
    }

    /// <summary>The panel's game is won: marked complete, the task completes and the panel closes.</summary>
    protected void Task_Complete()
    {
        complete = true;
        CompleteTask();
    }
}
