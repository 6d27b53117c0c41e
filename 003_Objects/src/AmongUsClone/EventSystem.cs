using System;
using System.Collections.Generic;

namespace AmongUsClone
{
    /// <summary>
    /// Game-wide events by type: listeners added for an event type are called by Broadcast with its arguments.
    /// </summary>
    public static class EventSystem
    {
        private static readonly Dictionary<ECloneEventType, Delegate> listeners = new Dictionary<ECloneEventType, Delegate>();

        public static void AddListener<T1, T2>(ECloneEventType type, Action<T1, T2> listener) =>
            listeners[type] = Delegate.Combine(listeners.TryGetValue(type, out var existing) ? existing : null, listener);

        public static void Broadcast<T1, T2>(ECloneEventType type, T1 arg1, T2 arg2)
        {
            if (listeners.TryGetValue(type, out var listener))
                (listener as Action<T1, T2>)?.Invoke(arg1, arg2);
        }
    }
}
