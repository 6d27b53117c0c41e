using System.Collections.Generic;
using UnityEngine;

/// <summary>The game's analytics: the tasks committed (done) in the session, by name.</summary>
public class AnalyticsInstance : MonoBehaviour
{
    public static AnalyticsInstance Instance { get; private set; }

    public readonly List<string> committedTasks = new List<string>();

    private void Awake() => Instance = this;

    public void CommitTask(string taskName)
    {
        committedTasks.Add(taskName);
        Debug.Log($"[Analytics] task done: {taskName}");
    }
}
