using System.Collections.Generic;

namespace Managers
{
    /// <summary>
    /// The match's timed tasks by name: spawned tasks run until they are done now or stopped;
    /// and which entity shows the timer's outline.
    /// </summary>
    public class GameTimerManager
    {
        public static GameTimerManager Instance { get; } = new GameTimerManager();

        private readonly HashSet<string> running = new HashSet<string>();
        private readonly HashSet<string> done = new HashSet<string>();

        public object OutlinedEntity { get; private set; }

        public bool IsRunning(string task) => running.Contains(task);

        public bool IsDone(string task) => done.Contains(task);

        public void SpawnTask(string task)
        {
            done.Remove(task);
            running.Add(task);
        }

        public void StopTimer(string task) => running.Remove(task);

        /// <summary>Finishes the task at once.</summary>
        public void DoTaskNow(string task)
        {
            running.Remove(task);
            done.Add(task);
        }

        /// <summary>Shows (or takes off) the timer's outline on the entity.</summary>
        public void UseOutlineEffect(bool on, object entity)
        {
            if (on) OutlinedEntity = entity;
            else if (OutlinedEntity == entity || entity == null) OutlinedEntity = null;
        }
    }
}
