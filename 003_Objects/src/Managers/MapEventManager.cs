using System;
using System.Collections.Generic;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The maps' event modules: a map registers its module (a MapEvents component) once it loads,
    /// and gets it back to forward its events to.
    /// </summary>
    public static class MapEventManager
    {
        private static readonly List<Component> modules = new List<Component>();

        /// <summary>The modules registered, in order; a module's index is its registration index.</summary>
        public static IReadOnlyList<Component> Modules => modules;

        /// <summary>
        /// Registers the module of that type for the map: the one on the map's object, added there
        /// when it has none. Registering it again gives the same module.
        /// </summary>
        public static Component RegisterEventModule(Type moduleType, MonoBehaviour map)
        {
            Component module = map.GetComponent(moduleType);
            if (module == null)
                module = map.gameObject.AddComponent(moduleType);
            modules.RemoveAll(m => m == null);
            if (!modules.Contains(module))
                modules.Add(module);
            return module;
        }
    }
}
