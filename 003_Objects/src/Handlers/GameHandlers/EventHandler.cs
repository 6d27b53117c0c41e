using System;
using System.Collections.Generic;

namespace Handlers.GameHandlers
{
    /// <summary>The game started (raised with no arguments).</summary>
    public interface IGameStartEvent { }

    /// <summary>The local player entered another room (raised with the room's name).</summary>
    public interface ILocalRoomChangedEvent { }

    /// <summary>
    /// The game's event bus: listeners register for an event type (or for a keyed event of a
    /// category) and get every raise of it, with its arguments.
    /// </summary>
    public static class EventHandler
    {
        public enum EventCategory
        {
            GENERAL,
            PLAYER,
            MALL
        }

        private static readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

        private static string TypeKey<T>() => typeof(T).FullName;

        public static void RegisterEvent<T>(Action listener) => Add(TypeKey<T>(), listener);

        public static void RegisterEvent<T>(Action<string> listener) => Add(TypeKey<T>(), listener);

        public static void DeregisterEvent<T>(Action listener) => Remove(TypeKey<T>(), listener);

        public static void DeregisterEvent<T>(Action<string> listener) => Remove(TypeKey<T>(), listener);

        /// <summary>Runs every listener of the event type with the arguments.</summary>
        public static void RaiseEvent<T>(params object[] args) => Invoke(TypeKey<T>(), args);

        /// <summary>The key of a keyed event: its category, number and the types it carries.</summary>
        public static string GetEventKey<T>(EventCategory category, int eventId, object sender) =>
            $"{category}:{eventId}:{typeof(T).Name}";

        public static string GetEventKey<T1, T2>(EventCategory category, int eventId, object sender) =>
            $"{category}:{eventId}:{typeof(T1).Name},{typeof(T2).Name}";

        /// <summary>Listens to a keyed event; the listener gets the event's data.</summary>
        public static void AddListener(string key, Action<object[]> listener) => Add(key, listener);

        public static void RemoveListener(string key, Action<object[]> listener) => Remove(key, listener);

        /// <summary>Runs every listener of the keyed event with the data.</summary>
        public static void ExecuteEvent(string key, params object[] data)
        {
            if (!listeners.TryGetValue(key, out var list)) return;
            foreach (var listener in list.ToArray())
                if (listener is Action<object[]> keyed)
                    keyed(data);
        }

        private static void Add(string key, Delegate listener)
        {
            if (!listeners.TryGetValue(key, out var list))
                listeners[key] = list = new List<Delegate>();
            list.Add(listener);
        }

        private static void Remove(string key, Delegate listener)
        {
            if (listeners.TryGetValue(key, out var list))
                list.Remove(listener);
        }

        private static void Invoke(string key, object[] args)
        {
            if (!listeners.TryGetValue(key, out var list)) return;
            foreach (var listener in list.ToArray())
                listener.DynamicInvoke(listener.Method.GetParameters().Length == 0 ? null : args);
        }
    }

    /// <summary>
    /// Tests on string arrays.
    /// </summary>
    public static class StringArrayExtensions
    {
        /// <summary>Whether the array holds the value, compared the given way.</summary>
        public static bool ContainsWithComparison(this string[] values, string value, StringComparison comparison)
        {
            if (values == null) return false;
            foreach (var candidate in values)
                if (string.Equals(candidate, value, comparison))
                    return true;
            return false;
        }
    }
}
