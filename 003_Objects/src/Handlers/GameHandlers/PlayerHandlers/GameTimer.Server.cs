using System;
using System.Collections;
using Photon.Pun;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// Timers the server (the master client) runs: after a delay, and then for a duration, a timer
    /// calls back with the values it was started with.
    /// </summary>
    public partial class GameTimer
    {
        /// <summary>
        /// Starts a timer on the server; other clients start none. After the delay and then the
        /// duration (none when negative) the callback gets the values; while the duration runs, the
        /// tick gets the seconds left. A looping timer starts over after each call.
        /// </summary>
        /// <returns>The timer's object (destroy it to stop the timer); null on a client that is not the server.</returns>
        public static GameTimer StartNewServerTimer(float duration, Action<object[]> callback, float delay,
            Action<float> tick, bool loop, params object[] values)
        {
            if (PhotonNetwork.InRoom && !PhotonNetwork.IsMasterClient)
                return null;

            var timer = new GameObject("Server Timer").AddComponent<GameTimer>();
            timer.StartCoroutine(timer.RunServerTimer(duration, callback, delay, tick, loop, values));
            return timer;
        }

        private IEnumerator RunServerTimer(float duration, Action<object[]> callback, float delay,
            Action<float> tick, bool loop, object[] values)
        {
            if (delay > 0f)
                yield return new WaitForSeconds(delay);
            do
            {
                for (float left = duration; left > 0f; left -= Time.deltaTime)
                {
                    tick?.Invoke(left);
                    yield return null;
                }
                callback?.Invoke(values);
            }
            while (loop);
            Destroy(gameObject);
        }
    }
}
