using UnityEngine;

/// <summary>
/// A task of objectives done one after the other; completing it finishes all of them.
/// </summary>
public class LinearObjectiveTask : MonoBehaviour
{
    public string taskName;
    public int objectiveCount = 1;

    public int CompletedObjectives { get; private set; }

    public bool Completed => CompletedObjectives >= objectiveCount;

    /// <summary>Finishes the next objective.</summary>
    public void CompleteObjective()
    {
        if (Completed) return;
        CompletedObjectives++;
        if (Completed) TaskManager.TaskComplete(string.IsNullOrEmpty(taskName) ? name : taskName);
    }

    /// <summary>Finishes every objective left.</summary>
    public void Complete()
    {
        while (!Completed) CompleteObjective();
    }
}
