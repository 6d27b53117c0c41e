using System;
using System.Collections.Generic;

namespace Data
{
    /// <summary>
    /// The game's services by type: one registered for the type, else the scene's object of the
    /// type, else a new one.
    /// </summary>
    public static class Services
    {
        private static readonly Dictionary<Type, object> registered = new Dictionary<Type, object>();

        /// <summary>The service of the type is the one given.</summary>
        public static void Register<T>(T service) where T : class => registered[typeof(T)] = service;

        /// <summary>The service of the type: the registered one, else the scene's, else a new one (registered).</summary>
        public static T Get<T>() where T : class, new()
        {
            if (registered.TryGetValue(typeof(T), out object service) && service is T typed) return typed;
            if (typeof(UnityEngine.Object).IsAssignableFrom(typeof(T)))
            {
                UnityEngine.Object found = UnityEngine.Object.FindObjectOfType(typeof(T));
                if (found != null) return (T)(object)found;
            }

            T created = new T();
            registered[typeof(T)] = created;
            return created;
        }
    }
}
