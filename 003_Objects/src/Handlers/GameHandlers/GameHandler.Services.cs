using System;
using System.Collections.Generic;
using UnityEngine;

namespace Handlers.GameHandlers
{
    public partial class GameHandler
    {
        private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public static void RegisterService<T>(T service) => services[typeof(T)] = service;

        /// <summary>
        /// The game's service of type T: the registered one, else the type's own instance (its
        /// static Instance), else the one in the scene.
        /// </summary>
        public static T GetService<T>() where T : class
        {
            if (services.TryGetValue(typeof(T), out var service)) return (T)service;
            var instance = typeof(T).GetProperty("Instance", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.FlattenHierarchy)?.GetValue(null) as T;
            if (instance != null) return instance;
            return typeof(UnityEngine.Object).IsAssignableFrom(typeof(T)) ? UnityEngine.Object.FindObjectOfType(typeof(T)) as T : null;
        }

        /// <summary>Every handler of type T in the scene.</summary>
        public static IEnumerable<T> GetHandlers<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();
    }
}
