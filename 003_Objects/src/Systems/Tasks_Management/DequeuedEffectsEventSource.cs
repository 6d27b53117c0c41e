using System;
using System.Collections.Generic;
using UnityEngine;

namespace Systems.Tasks_Management
{
    /// <summary>An effect a task puts on the playfield: it starts after its delay and lasts its duration, in seconds.</summary>
    public abstract class TaskEffect
    {
        public readonly float Duration;
        public readonly float Delay;

        protected TaskEffect(float duration, float delay)
        {
            Duration = duration;
            Delay = delay;
        }
    }

    /// <summary>The effect of a shot at the ducks.</summary>
    public class DuckTaskEffect : TaskEffect
    {
        public DuckTaskEffect(float duration, float delay) : base(duration, delay) { }
    }

    /// <summary>
    /// Effects queued by the tasks, started one at a time in order: each is raised once its delay
    /// has passed, and the next waits until it has lasted its duration.
    /// </summary>
    public class DequeuedEffectsEventSource : Singleton<DequeuedEffectsEventSource>
    {
        /// <summary>Raised when an effect starts.</summary>
        public event Action<TaskEffect> OnEffectStarted;

        private readonly Queue<TaskEffect> queue = new Queue<TaskEffect>();
        private TaskEffect current;
        private float elapsed;
        private bool started;

        public void QueueEffect(TaskEffect effect) => queue.Enqueue(effect);

        private void Update()
        {
            if (current == null)
            {
                if (queue.Count == 0) return;
                current = queue.Dequeue();
                elapsed = 0f;
                started = false;
            }

            elapsed += Time.deltaTime;
            if (!started && elapsed >= current.Delay)
            {
                started = true;
                OnEffectStarted?.Invoke(current);
            }
            if (started && elapsed >= current.Delay + current.Duration)
                current = null;
        }
    }
}
