using System.Collections.Generic;
using UnityEngine;

/// <summary>The progress of each task type, from 0 (not started) to 1 (done).</summary>
public partial class TaskManager
{
    private readonly Dictionary<string, float> taskProgress = new Dictionary<string, float>();

    public void SetTaskProgress(string taskType, float progress) => taskProgress[taskType] = Mathf.Clamp01(progress);

    /// <summary>The task type's progress (0 to 1): 1 once a task of that name is completed.</summary>
    public float GetTaskProgressNormalized(string taskType)
    {
        if (string.IsNullOrEmpty(taskType)) return 0f;
        if (completedTasks.Contains(taskType)) return 1f;
        return taskProgress.TryGetValue(taskType, out float progress) ? progress : 0f;
    }
}
