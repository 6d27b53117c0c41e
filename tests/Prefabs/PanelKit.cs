using System;
using System.Collections.Generic;
using Handlers.GameHandlers.TaskHandlers;
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Tests.Prefabs
{
    /// <summary>
    /// A task panel as its prefab holds it: the panel (built inactive, with its AudioSource and Task) and its UI parts,
    /// with the exceptions the player loop logs meanwhile; disposing it destroys what it made.
    /// </summary>
    sealed class PanelKit : IDisposable
    {
        public readonly Faults Errors = new Faults();
        readonly List<GameObject> made = new List<GameObject>();

        /// <summary>Fails with the logged exceptions, if any.</summary>
        public void NoErrors() => Xunit.Assert.True(Errors.Count == 0, Errors.Count + " errors, first: " + string.Join("\n\n", Errors.GetRange(0, Math.Min(2, Errors.Count))));

        public GameObject Keep(GameObject go)
        {
            made.Add(go);
            return go;
        }

        public T Panel<T>(out GameObject go) where T : Component
        {
            go = Keep(new GameObject(typeof(T).Name, typeof(RectTransform)));
            go.SetActive(false);
            go.AddComponent<AudioSource>();
            go.AddComponent<global::Prefabs.UI.Task_Panels.Common.Task>();
            return go.AddComponent<T>();
        }

        /// <summary>
        /// The round's task that opens the panel: the panel sits (active) in its task's panel window, which stays hidden
        /// until the task's interact opens it.
        /// </summary>
        public GameTask TaskFor(GameObject panel)
        {
            var window = Keep(new GameObject("panel window"));
            window.SetActive(false);
            var handler = window.AddComponent<TaskPanelHandler>();
            panel.transform.SetParent(window.transform, false);
            panel.SetActive(true);
            var task = Keep(new GameObject("task")).AddComponent<GameTask>();
            task.taskPanel = handler;
            handler.parentTask = task;
            return task;
        }

        /// <summary>A gamepad task helper, its lists empty.</summary>
        public GamepadTaskHelper Helper() => Parts.Lists(Keep(Frames.Inactive("helper")).AddComponent<GamepadTaskHelper>());

        /// <summary>The panel's gamepad cursor as the scene holds it (asleep: no gamepad), with its cursor image.</summary>
        public GamepadCursor Cursor()
        {
            var cursor = Keep(new GameObject("gamepad cursor", typeof(RectTransform)));
            cursor.SetActive(false);
            var component = cursor.AddComponent<GamepadCursor>();
            Fields.Set(component, "cursorImage", Image("cursor image", cursor.transform));
            component.cursorRect = (RectTransform)cursor.transform;
            return component;
        }

        public RectTransform Rect(string name, Transform parent = null, float width = 100, float height = 100)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent == null) Keep(go);
            var rect = go.GetComponent<RectTransform>();
            if (parent != null) rect.SetParent(parent, false);
            rect.sizeDelta = new Vector2(width, height);
            return rect;
        }

        public T Add<T>(string name, Transform parent = null) where T : Component => Rect(name, parent).gameObject.AddComponent<T>();

        public Image Image(string name, Transform parent = null) => Add<Image>(name, parent);

        public TextMeshProUGUI Text(string name, Transform parent = null) => Add<TextMeshProUGUI>(name, parent);

        public void Dispose()
        {
            Errors.Dispose();
            foreach (var go in made)
                if (go != null) Object.DestroyImmediate(go);
        }
    }
}
