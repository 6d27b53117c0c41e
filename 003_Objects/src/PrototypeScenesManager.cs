using System;
using System.Collections.Generic;

/// <summary>
/// The prototype scenes' session: the stats gathered while it is played.
/// </summary>
public static class PrototypeScenesManager
{
    /// <summary>
    /// One task's stats.
    /// </summary>
    [Serializable]
    public class TaskStats
    {
        /// <summary>How many times a collector moved in the task's area.</summary>
        public int numberOfCollectorMouvementsInArea;
    }

    /// <summary>
    /// The session's stats, one entry per task (the first is the session's main task).
    /// </summary>
    [Serializable]
    public class Stats
    {
        public List<TaskStats> taskStats = new List<TaskStats> { new TaskStats() };
    }

    public static Stats SessionStats = new Stats();
}
