using System.Collections.Generic;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The map's event listeners (phones, doors...): each registered object gets the map's events
    /// (OnMapStart, StartRound, OnMeetingStart, EndGame...) as messages of that name.
    /// </summary>
    public class MapEventsService
    {
        private readonly List<MonoBehaviour> listeners = new List<MonoBehaviour>();

        public IReadOnlyList<MonoBehaviour> Listeners => listeners;

        public void Register(MonoBehaviour listener)
        {
            if (listener != null && !listeners.Contains(listener))
                listeners.Add(listener);
        }

        public void Unregister(MonoBehaviour listener) => listeners.Remove(listener);

        /// <summary>Sends the event to every registered listener still alive.</summary>
        public void Raise(string eventName)
        {
            listeners.RemoveAll(listener => listener == null);
            foreach (var listener in listeners.ToArray())
                listener.SendMessage(eventName, SendMessageOptions.DontRequireReceiver);
        }
    }
}
