using System;
using System.Collections.Generic;

namespace Managers
{
    /// <summary>
    /// The game's events: handlers registered under a name (or listening for an event type)
    /// are called when the event is triggered.
    /// </summary>
    public partial class EventManager
    {
        private static readonly Dictionary<string, List<Delegate>> named = new Dictionary<string, List<Delegate>>();
        private static readonly Dictionary<Type, List<Delegate>> typed = new Dictionary<Type, List<Delegate>>();

        public static void RegisterEvent(string name, Delegate handler) => Add(named, name, handler);

        public static void UnregisterEvent(string name, Delegate handler) => Remove(named, name, handler);

        /// <summary>Calls the handlers of the event (with the argument, when they take one).</summary>
        public static void TriggerEvent(string name, object argument = null) => Call(named, name, argument);

        public static void TriggerEvent(Enum name, object argument = null) => TriggerEvent(name.ToString(), argument);

        public static void AddListener<T>(Action<T> listener) => Add(typed, typeof(T), listener);

        public static void RemoveListener<T>(Action<T> listener) => Remove(typed, typeof(T), listener);

        /// <summary>Tells the listeners of T that the event happened.</summary>
        public static void Raise<T>(T evt) => Call(typed, typeof(T), evt);

        internal static void Add<TKey>(Dictionary<TKey, List<Delegate>> table, TKey key, Delegate handler)
        {
            if (handler == null) return;
            if (!table.TryGetValue(key, out var list)) table[key] = list = new List<Delegate>();
            list.Add(handler);
        }

        internal static void Remove<TKey>(Dictionary<TKey, List<Delegate>> table, TKey key, Delegate handler)
        {
            if (handler != null && table.TryGetValue(key, out var list)) list.Remove(handler);
        }

        internal static void Call<TKey>(Dictionary<TKey, List<Delegate>> table, TKey key, object argument)
        {
            if (!table.TryGetValue(key, out var list)) return;
            foreach (var handler in list.ToArray())
                handler.DynamicInvoke(handler.Method.GetParameters().Length == 0 ? Array.Empty<object>() : new[] { argument });
        }
    }

    /// <summary>
    /// The events of one group (named by the enum TEvents): handlers registered under an
    /// event's name are called when it is triggered.
    /// </summary>
    public static class EventManager<TEvents> where TEvents : Enum
    {
        private static readonly Dictionary<string, List<Delegate>> named = new Dictionary<string, List<Delegate>>();

        public static void RegisterEvent(string name, Action handler) => EventManager.Add(named, name, handler);

        public static void RegisterEvent<T>(string name, Action<T> handler) => EventManager.Add(named, name, handler);

        public static void UnregisterEvent(string name, Action handler) => EventManager.Remove(named, name, handler);

        public static void UnregisterEvent<T>(string name, Action<T> handler) => EventManager.Remove(named, name, handler);

        public static void TriggerEvent(string name, object argument = null) => EventManager.Call(named, name, argument);
    }
}
