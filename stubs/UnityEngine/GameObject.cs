// Stand-in for the Unity engine: GameObject, a named node of the scene holding a Transform and components.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Every live GameObject, in creation order.
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool m_Active = true;
        string m_Tag = "Untagged";
        int m_Layer;
        internal int sceneHandle;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            sceneHandle = SceneManager.ActiveHandle;
            var t = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            t.m_GameObject = this;
            this.components.Add(t);
            all.Add(this);
            foreach (var type in components)
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => m_Active;
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        public bool activeInHierarchy => m_Active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool isStatic { get; set; }
        /// <summary>
        /// Takes any int; Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get => m_Layer; set => m_Layer = value; }
        /// <summary>
        /// Any string is stored here, with null or empty turned into Untagged; Unity throws a
        /// UnityException for a tag that is not defined in the project's tag list.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        public Scene scene => new Scene(transform.root.gameObject.sceneHandle);

        public bool CompareTag(string tag) => m_Tag == tag;

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            EngineLoop.ActivationChanged(this, was);
        }

        internal void MoveToScene(int handle)
        {
            sceneHandle = handle;
            foreach (Transform child in transform) child.gameObject.MoveToScene(handle);
        }

        // Components.
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType.IsInstanceOfType(transform)) return transform;
                return ReplaceTransform((Transform)Activator.CreateInstance(componentType, true));
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) EngineLoop.Added(mb);
            return c;
        }

        /// <summary>Puts a RectTransform in the place of the plain Transform, keeping parent, children and values.</summary>
        internal Transform ReplaceTransform(Transform t)
        {
            Transform old = transform;
            t.m_GameObject = this;
            t.CopyFrom(old);
            components[0] = t;
            old.destroyed = true;
            return t;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t && !c.destroyed) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
        public Component GetComponent(string type) { foreach (var c in components) if (c.GetType().Name == type && !c.destroyed) return c; return null; }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public bool TryGetComponent(Type type, out Component component) { component = GetComponent(type); return component != null; }
        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (var c in components) if (!c.destroyed && c is T t) found.Add(t);
            return found.ToArray();
        }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
        public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();

        // The object and those under it, depth first (the inactive left out unless asked for).
        List<GameObject> Descendants(bool includeInactive)
        {
            var found = new List<GameObject>();
            if (includeInactive || activeInHierarchy) AddDescendants(found, includeInactive);
            return found;
        }

        // Under an object active in the hierarchy, a child is active in it when it is active itself.
        void AddDescendants(List<GameObject> found, bool includeInactive)
        {
            found.Add(this);
            List<Transform> children = transform.children;
            for (int i = 0; i < children.Count; i++)
            {
                GameObject go = children[i].gameObject;
                if (includeInactive || go.m_Active && !go.destroyed) go.AddDescendants(found, includeInactive);
            }
        }

        IEnumerable<GameObject> Ancestors(bool includeInactive)
        {
            // A parent of an object active in the hierarchy is active in it too.
            bool active = includeInactive;
            for (Transform t = transform; t != null; t = t.parent)
                if (active || (active = t.gameObject.activeInHierarchy)) yield return t.gameObject;
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (var go in Descendants(includeInactive))
                foreach (var c in go.components) if (!c.destroyed && c is T t) return t;
            return default;
        }
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            foreach (var go in Descendants(includeInactive))
                foreach (var c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            foreach (var go in Descendants(includeInactive))
                foreach (var c in go.components) if (!c.destroyed && c is T t) found.Add(t);
            return found.ToArray();
        }
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Descendants(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive)
        {
            foreach (var go in Ancestors(includeInactive))
                foreach (var c in go.components) if (!c.destroyed && c is T t) return t;
            return default;
        }
        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            foreach (var go in Ancestors(includeInactive))
                foreach (var c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
        public T[] GetComponentsInParent<T>(bool includeInactive) => Ancestors(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        public void GetComponentsInParent<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInParent<T>(includeInactive)); }
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false) => Ancestors(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();

        // Messages: calls the named method on every MonoBehaviour of the object.
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            foreach (var go in Ancestors(true).ToArray()) any |= go.Deliver(methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError($"SendMessage {methodName} has no receiver!");
        }
        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool any = false;
            foreach (var go in Descendants(false).ToArray()) any |= go.Deliver(methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError($"BroadcastMessage {methodName} has no receiver!");
        }

        bool Deliver(string methodName, object value)
        {
            bool found = false;
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.destroyed) continue;
                for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == methodName && (x.GetParameters().Length == 0 || x.GetParameters().Length == 1 && (value == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(value))));
                    if (m == null) continue;
                    found = true;
                    EngineLoop.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
                    break;
                }
            }
            return found;
        }

        // Finding.
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (var root in all.Where(g => !g.destroyed && g.transform.parent == null && g.name == rootName && g.activeInHierarchy))
                {
                    if (slash < 0) return root;
                    var t = root.transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return all.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// A tag that no object carries gives null here, and an empty array below; Unity throws a
        /// UnityException when the tag is not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(g => !g.destroyed && g.m_Tag == tag && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => !g.destroyed && g.m_Tag == tag && g.activeInHierarchy).ToArray();

        internal override void DestroyNow()
        {
            if (destroyed) return;
            bool was = activeInHierarchy;
            m_Active = false;
            if (was) EngineLoop.ActivationChanged(this, true);
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
            foreach (var c in components.ToArray()) if (!(c is Transform)) c.DestroyNow();
            transform.SetParent(null, false);
            base.DestroyNow();
            transform.destroyed = true;
            all.Remove(this);
        }
    }

    /// <summary>
    /// Derives from Exception here, where Unity's UnityException derives from SystemException, so a
    /// catch of SystemException does not take it.
    /// </summary>
    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// Also derives from Exception here, where Unity derives it from SystemException.
    /// </summary>
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }
}
