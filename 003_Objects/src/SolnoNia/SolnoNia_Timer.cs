using System;
using System.Collections;
using UnityEngine;

namespace SolnoNia
{
    /// <summary>Calls back once the seconds given have passed on the game's clock.</summary>
    public class Timer
    {
        private readonly Coroutine routine;

        public Timer(float _seconds, Action<Timer> _onElapsed)
        {
            Seconds = _seconds;
            routine = SharedMonoBehaviour.Instance.StartCoroutine(Run(_onElapsed));
        }

        public float Seconds { get; }

        public bool IsDone { get; private set; }

        /// <summary>Cancels the callback if it has not run yet.</summary>
        public void Stop()
        {
            if (!IsDone && routine != null) SharedMonoBehaviour.Instance.StopCoroutine(routine);
            IsDone = true;
        }

        private IEnumerator Run(Action<Timer> _onElapsed)
        {
            yield return new WaitForSeconds(Seconds);
            IsDone = true;
            _onElapsed?.Invoke(this);
        }
    }
}
