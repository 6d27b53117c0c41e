// Stand-in for the Unity engine: Object, the base of every engine object; a destroyed object compares equal to null.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextInstanceId;
        /// <summary>
        /// Ids here are consecutive positive numbers in creation order, starting at 1. Unity
        /// promises no such order and can hand out negative ids.
        /// </summary>
        readonly int instanceId = ++nextInstanceId;
        string m_Name = "";
        internal bool destroyed;
        // Objects that aren't on a GameObject (ScriptableObjects...), for FindObjectsOfType.
        internal static readonly List<Object> looseObjects = new List<Object>();

        public virtual string name { get => m_Name; set => m_Name = value ?? ""; }
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => instanceId;
        public override int GetHashCode() => instanceId;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override string ToString() => $"{name} ({GetType().FullName})";

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object x, Object y) => IsNull(x) ? IsNull(y) : !IsNull(y) && ReferenceEquals(x, y);
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

        public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Cloner.Clone(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, null, false, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Clone(original, parent, false, position, rotation);

        /// <summary>Destroys the object after the current frame.</summary>
        public static void Destroy(Object obj) => Destroy(obj, 0f);

        /// <summary>Destroys the object after t seconds (after the current frame for 0).</summary>
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }

        /// <summary>
        /// allowDestroyingAssets is ignored here, so anything passed in is torn down. Unity refuses
        /// to destroy an asset unless this argument is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if (IsNull(obj)) return;
            obj.DestroyNow();
        }

        /// <summary>Tears the object down now; GameObject and Component add their callbacks.</summary>
        internal virtual void DestroyNow()
        {
            destroyed = true;
            looseObjects.Remove(this);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go)) return;
            // When the target is a child, this stub moves its whole root to the persistent scene.
            // Unity only logs a warning for a non-root GameObject and leaves it where it is.
            go.transform.root.gameObject.MoveToScene(SceneManagement.SceneManager.DontDestroyOnLoadHandle);
        }

        static IEnumerable<Object> AllObjects(Type type, bool includeInactive)
        {
            if (typeof(Component).IsAssignableFrom(type) || type.IsInterface || type == typeof(Object))
                for (int i = 0; i < GameObject.all.Count; i++)
                {
                    // Whether the object is active is asked only once one of its parts is of the type.
                    GameObject go = GameObject.all[i];
                    bool? active = includeInactive ? true : (bool?)null;
                    if (go.destroyed) continue;
                    if (type.IsInstanceOfType(go) && (active ??= go.activeInHierarchy)) yield return go;
                    for (int j = 0; j < go.components.Count; j++)
                    {
                        Component c = go.components[j];
                        if (type.IsInstanceOfType(c) && !c.destroyed && (active ??= go.activeInHierarchy)) yield return c;
                    }
                }
            else if (type == typeof(GameObject))
                foreach (var go in GameObject.all.ToArray())
                {
                    if (!go.destroyed && (includeInactive || go.activeInHierarchy)) yield return go;
                }
            foreach (var o in looseObjects.ToArray())
                if (type.IsInstanceOfType(o) && !o.destroyed) yield return o;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)AllObjects(typeof(T), false).FirstOrDefault();
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)AllObjects(typeof(T), includeInactive).FirstOrDefault();
        public static Object FindObjectOfType(Type type) => AllObjects(type, false).FirstOrDefault();
        public static Object FindObjectOfType(Type type, bool includeInactive) => AllObjects(type, includeInactive).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => AllObjects(typeof(T), false).Cast<T>().ToArray();
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => AllObjects(typeof(T), includeInactive).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => AllObjects(type, false).ToArray();
        public static Object[] FindObjectsOfType(Type type, bool includeInactive) => AllObjects(type, includeInactive).ToArray();
        public static T FindFirstObjectByType<T>() where T : Object => FindObjectOfType<T>();
        public static T FindFirstObjectByType<T>(FindObjectsInactive findObjectsInactive) where T : Object => FindObjectOfType<T>(findObjectsInactive == FindObjectsInactive.Include);
        public static T FindAnyObjectByType<T>() where T : Object => FindObjectOfType<T>();
        public static T FindAnyObjectByType<T>(FindObjectsInactive findObjectsInactive) where T : Object => FindObjectOfType<T>(findObjectsInactive == FindObjectsInactive.Include);
        /// <summary>
        /// sortMode is ignored in this stub. Results always come in the order of GameObject.all,
        /// then the loose objects. In Unity, InstanceID sorts the results by instance id.
        /// </summary>
        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object => FindObjectsOfType<T>();
        public static T[] FindObjectsByType<T>(FindObjectsInactive findObjectsInactive, FindObjectsSortMode sortMode) where T : Object =>
            FindObjectsOfType<T>(findObjectsInactive == FindObjectsInactive.Include);
        public static Object[] FindObjectsByType(Type type, FindObjectsSortMode sortMode) => FindObjectsOfType(type);
        public static Object[] FindObjectsByType(Type type, FindObjectsInactive findObjectsInactive, FindObjectsSortMode sortMode) =>
            FindObjectsOfType(type, findObjectsInactive == FindObjectsInactive.Include);
    }

    public enum FindObjectsInactive { Exclude, Include }
    public enum FindObjectsSortMode { None, InstanceID }

    [Flags]
    public enum HideFlags
    {
        None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61
    }
}
