using System;
using System.Collections;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// One coroutine of an entity that is started with its arguments, and restarted: a new start
    /// stops the run before it.
    /// </summary>
    public class EntityCoroutine
    {
        private readonly MonoBehaviour owner;
        private readonly Func<object[], IEnumerator> routine;
        private Coroutine running;
        private object[] lastArguments = new object[0];

        public EntityCoroutine(MonoBehaviour owner, Func<object[], IEnumerator> routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        public bool IsRunning => running != null;

        public void StartCoroutine(object[] arguments)
        {
            StopCoroutine();
            lastArguments = arguments ?? new object[0];
            running = owner.StartCoroutine(Run(lastArguments));
        }

        /// <summary>Runs again with the last arguments.</summary>
        public void RestartCoroutine() => StartCoroutine(lastArguments);

        public void StopCoroutine()
        {
            if (running != null)
                owner.StopCoroutine(running);
            running = null;
        }

        private IEnumerator Run(object[] arguments)
        {
            yield return routine(arguments);
            running = null;
        }
    }
}
