using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// Builds the scenes in the place of their scene files: a scene is a method that creates its GameObjects
    /// and sets their serialized values. The first scene is built at start; the others when the game loads
    /// them by name (SceneManager.sceneLoaded, which the host listens to from the first scene on, before the
    /// game's objects wake and listen).
    /// </summary>
    public static class SceneBuilder
    {
        /// <summary>The scenes the game loads by name, and the method that builds each.</summary>
        static readonly Dictionary<string, Action> scenes = new();

        static readonly List<GameObject> roots = new();

        static SceneBuilder() => SceneManager.sceneLoaded += (scene, mode) => { if (scenes.TryGetValue(scene.name, out Action build)) Build(scene, build); };

        /// <summary>Has the scene of that name built by the method whenever the game loads it.</summary>
        public static void Hook(string sceneName, Action build) => scenes[sceneName] = build;

        /// <summary>Runs a scene's builder, then wakes its objects at once, as a loaded scene's objects wake.</summary>
        public static void Build(Scene scene, Action build)
        {
            roots.Clear();
            build();
            foreach (GameObject root in roots)
            {
                if (root.scene != scene) SceneManager.MoveGameObjectToScene(root, scene);
                root.SetActive(true);
            }
            roots.Clear();
        }

        /// <summary>A root object of the scene being built; it wakes once the whole scene is built.</summary>
        public static GameObject Root(string name)
        {
            var root = new GameObject(name);
            root.SetActive(false);
            roots.Add(root);
            return root;
        }

        /// <summary>A child object holding a component of type T.</summary>
        public static T Child<T>(GameObject parent, string name) where T : Component => Child(parent, name).AddComponent<T>();

        public static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        /// <summary>Sets a serialized field that the class keeps private, as the scene file would.</summary>
        public static void Set(object component, string field, object value)
        {
            for (Type type = component.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (info == null) continue;
                info.SetValue(component, value);
                return;
            }
            throw new MissingFieldException(component.GetType().Name, field);
        }
    }
}
