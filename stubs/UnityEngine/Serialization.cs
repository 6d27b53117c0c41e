// Stand-in for the Unity engine: which fields Unity serializes (used by Instantiate and JsonUtility).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Told before its fields are saved and after they are loaded (by Instantiate and JsonUtility).</summary>
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    static class SerializedFields
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly engine = typeof(Object).Assembly;

        /// <summary>Fields Unity would serialize: public or [SerializeField], not static, readonly, const or [NonSerialized],
        /// of a serializable type. For the stand-ins' own types (engine-native state) every instance field below Component.</summary>
        internal static FieldInfo[] Of(Type type)
        {
            lock (cache)
            {
                if (cache.TryGetValue(type, out var fields)) return fields;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Transform) && t != typeof(Behaviour) && t != typeof(MonoBehaviour)
                     && t != typeof(ScriptableObject) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                {
                    bool native = t.Assembly == engine;
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly && !native || f.IsNotSerialized || !IsSerializableType(f.FieldType)) continue;
                        if (native || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
                    }
                }
                return cache[type] = list.ToArray();
            }
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // An array or list whose elements are themselves arrays or lists passes this check, so
            // the copy keeps nested collections; Unity's serializer skips fields of nested
            // collection types.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer || t.Namespace?.StartsWith("System") == true) return false;
            return t.Assembly == engine && t.Namespace?.StartsWith("UnityEngine") == true || t.IsDefined(typeof(SerializableAttribute), false);
        }
    }

    /// <summary>Makes the copies Instantiate returns: a GameObject with its children and components, references inside
    /// the copied hierarchy pointing at the copies.</summary>
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // A material's copy takes its shader, properties and keywords.
                if (original is Material material) return new Material(material) { name = original.name + "(Clone)" };
                var copy = (Object)New(original.GetType());
                CopyFields(original, copy, new Dictionary<Object, Object>(), 0);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject) Object.looseObjects.Add(copy);
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var clone = CopyHierarchy(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
            Transform t = clone.transform, st = source.transform;
            if (parent != null) t.SetParent(parent, false);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            else if (parent != null && worldSpace) { t.position = st.position; t.rotation = st.rotation; }
            if (source.activeSelf) clone.SetActive(true);
            return map[original];
        }

        // Builds the copies inactive at the root, so that Awake runs once everything is copied.
        static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            go.SetActive(false);
            go.layer = source.layer;
            go.tag = source.tag;
            go.isStatic = source.isStatic;
            map[source] = go;
            Transform st = source.transform;
            if (st is RectTransform srt)
            {
                var rt = (RectTransform)go.ReplaceTransform((Transform)Activator.CreateInstance(typeof(RectTransform), true));
                CopyFields(srt, rt, map, 0);
            }
            var t = go.transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            map[st] = t;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in st.children)
            {
                var childCopy = CopyHierarchy(child.gameObject, map);
                childCopy.transform.SetParent(t, false);
                if (child.gameObject.activeSelf) childCopy.SetActive(true);
            }
            // Register the behaviours only now; the root is inactive so none wakes yet.
            foreach (var c in go.components) if (c is MonoBehaviour mb) EngineLoop.Added(mb);
            return go;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            (from as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            foreach (var f in SerializedFields.Of(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
            (to as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        internal static object New(Type t) =>
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                // A null field stays null in the copy; Unity's serializer gives a field of a
                // serializable class a new default instance instead.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                    return arr;
                case System.Collections.IList list when value.GetType().IsGenericType:
                    var newList = (System.Collections.IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(CopyValue(item, map, depth + 1));
                    return newList;
            }
            Type t = value.GetType();
            // Past ten levels of nesting, the copy shares the original object instead of copying
            // it; Unity's serializer does not carry values past its depth limit of ten.
            if (t.IsPrimitive || t.IsEnum || depth > 10 || t.IsValueType && t.Assembly == typeof(Object).Assembly) return value;
            // The copy takes the value's runtime type, so a derived object in a base-typed field
            // stays derived; Unity serializes such a field as its declared type and drops the
            // derived part.
            object copy = t.IsValueType ? value : New(t);
            CopyFields(value, copy, map, depth + 1);
            return copy;
        }
    }
}
