using System;
using System.Collections.Concurrent;
using UnityEngine;

/// <summary>Runs work handed over from other threads on the main thread, on the next frame.</summary>
public class UnityMainThread : MonoBehaviour
{
    private static UnityMainThread instance;

    private readonly ConcurrentQueue<Action> jobs = new ConcurrentQueue<Action>();

    /// <summary>The main thread's runner (made on first use).</summary>
    public static UnityMainThread thread => instance != null ? instance : instance = new GameObject(nameof(UnityMainThread)).AddComponent<UnityMainThread>();

    /// <summary>Queues the work for the main thread.</summary>
    public void Add(Action job) => jobs.Enqueue(job);

    private void Update()
    {
        while (jobs.TryDequeue(out var job))
            job();
    }
}
