using System;
using System.Collections.Generic;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The components that the local player is referencing (the ones in its reach): listeners
    /// ask to be told each time a component of their type is referenced.
    /// </summary>
    public static class PersonalComponentManager
    {
        private static readonly Dictionary<Type, List<Action<Component>>> listeners = new();

        /// <summary>
        /// Calls the delegate with every component of type T that the local player references from now on.
        /// </summary>
        public static void ListenForReferencingDelegate<T>(Action<T> onReferenced) where T : Component
        {
            if (!listeners.TryGetValue(typeof(T), out var list)) listeners[typeof(T)] = list = new List<Action<Component>>();
            list.Add(c => onReferenced((T)c));
        }

        /// <summary>
        /// The local player references the component: its type's listeners (and those of its base types) are told.
        /// </summary>
        public static void Reference(Component core)
        {
            if (core == null) return;

            for (var type = core.GetType(); type != null; type = type.BaseType)
            {
                if (listeners.TryGetValue(type, out var list))
                    foreach (var listener in list.ToArray()) listener(core);
            }
        }

        /// <summary>Drops every listener (a new match).</summary>
        public static void Clear() => listeners.Clear();
    }
}
