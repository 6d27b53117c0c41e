// Stand-in for the Unity engine: ScriptableObject, a data object that lives outside the scene.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(string className)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                foreach (var t in asm.GetTypes())
                    if (t.Name == className && typeof(ScriptableObject).IsAssignableFrom(t)) return CreateInstance(t);
            // A name that no ScriptableObject type has gives null here without a message, where
            // Unity also logs that no script has that name.
            return null;
        }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            looseObjects.Add(so);
            so.Message("Awake");
            so.Message("OnEnable");
            return so;
        }

        void Message(string name)
        {
            for (Type t = GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
            {
                var m = t.GetMethod(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try { m.Invoke(this, null); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
                return;
            }
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            Message("OnDisable");
            Message("OnDestroy");
            base.DestroyNow();
        }
    }
}
