using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Handlers.GameHandlers
{
    /// <summary>
    /// The pickups' collect timers: a player standing on a pickup for pickupTime seconds completes the timer
    /// (OnPickupTimerCompleted, with the player's actor number); leaving stops it.
    /// </summary>
    public class PickupHandler : Singleton<PickupHandler>
    {
        [SerializeField] private float pickupTime = 1f;

        private readonly Dictionary<int, float> timers = new();

        /// <summary>Raised with the actor number of a player whose timer ran out.</summary>
        public event Action<int> OnPickupTimerCompleted;

        /// <summary>Whether the player's timer runs.</summary>
        public bool HasPickupTimer(int actorNumber) => timers.ContainsKey(actorNumber);

        /// <summary>Runs the player's timer (from now); it completes unless it is removed first.</summary>
        public IEnumerator AddPickupTimer(int actorNumber)
        {
            float started = Time.time;
            timers[actorNumber] = started;

            while (Time.time < started + pickupTime)
            {
                if (!timers.TryGetValue(actorNumber, out float current) || current != started)
                    yield break;
                yield return null;
            }

            timers.Remove(actorNumber);
            OnPickupTimerCompleted?.Invoke(actorNumber);
        }

        /// <summary>Stops the player's timer.</summary>
        public void RemovePickupTimer(int actorNumber) => timers.Remove(actorNumber);
    }
}
