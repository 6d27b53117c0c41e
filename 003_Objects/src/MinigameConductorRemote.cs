using System.Collections.Generic;
using UnityEngine;

/// <summary>Runs a minigame for a remote audience: the scores, sent as tasks are done.</summary>
public class MinigameConductorRemote : MonoBehaviour
{
    public static MinigameConductorRemote Instance { get; private set; }

    /// <summary>The tasks scored, by id, and how many times.</summary>
    public readonly Dictionary<string, int> scores = new Dictionary<string, int>();

    private void Awake() => Instance = this;

    private void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    /// <summary>Scores the task and sends the scores.</summary>
    public void SendCurrentScores(string taskId)
    {
        scores[taskId] = scores.TryGetValue(taskId, out int score) ? score + 1 : 1;
        Debug.Log($"[Minigame] {taskId}: {scores[taskId]}");
    }
}
