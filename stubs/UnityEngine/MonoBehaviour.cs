// Stand-in for the Unity engine: MonoBehaviour, a script component; the player loop (EngineLoop) calls its messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Lifecycle state kept by EngineLoop.
        internal bool awoken, started, enableCalled, registered;
        internal int order;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<EngineLoop.InvokeTimer> invokes = new List<EngineLoop.InvokeTimer>();


        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (gameObject == null || !gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = FindMethod(methodName);
            if (m == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started!"); return null; }
            var routine = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
            if (routine == null) return null;
            if (gameObject == null || !gameObject.activeInHierarchy) { Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!"); return null; }
            return EngineLoop.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.Stop(); }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in coroutines.ToArray()) if (c.Root == routine) c.Stop(); }
        public void StopCoroutine(string methodName) { foreach (var c in coroutines.ToArray()) if (c.methodName == methodName) c.Stop(); }
        public void StopAllCoroutines() { foreach (var c in coroutines.ToArray()) c.Stop(); }

        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineLoop.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => invokes.Clear();
        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.methodName == methodName);
        public bool IsInvoking(string methodName) => invokes.Exists(i => i.methodName == methodName);

        internal MethodInfo FindMethod(string methodName)
        {
            for (Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) return m;
                foreach (var mm in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mm.Name == methodName && mm.GetParameters().Length == 1) return mm;
            }
            return null;
        }
    }
}
