using System;
using System.Collections.Generic;

/// <summary>
/// The tasks completed through the network's task list: completing one records it and tells the
/// listeners, then the panel is closed.
/// </summary>
public static class NetworkTasks
{
    public const string DailyReport = "DailyReport";
    public const string ShowerDrain = "ShowerDrain";
    public const string TrashAndRecycling = "TrashAndRecycling";

    private static readonly HashSet<string> completed = new HashSet<string>();

    /// <summary>Raised with each task completed.</summary>
    public static event Action<string> OnTaskCompleted;

    public static bool IsCompleted(string task) => completed.Contains(task);

    /// <summary>Completes the task (the Task of the panel closing), then closes its panel at once.</summary>
    public static void CompleteTask(string task, Action<float> close)
    {
        completed.Add(task);
        OnTaskCompleted?.Invoke(task);
        CompletePanelTask(close);
        close?.Invoke(0f);
    }

    /// <summary>Completes the task (the Task of the panel called back), then calls the panel's completion.</summary>
    public static void CompleteTask(string task, Action onCompleted)
    {
        completed.Add(task);
        OnTaskCompleted?.Invoke(task);
        CompletePanelTask(onCompleted);
        onCompleted?.Invoke();
    }

    /// <summary>The panel whose callback it is has won: its Task (and its round's task) is done.</summary>
    private static void CompletePanelTask(Delegate callback)
    {
        if (callback?.Target is UnityEngine.Component panel && panel.TryGetComponent(out Prefabs.UI.Task_Panels.Common.Task done))
            done.CompleteTask();
    }
}
