// Stand-in for the Unity engine: UnityEvent and UnityAction, events whose listeners are added in code (run-time
// listeners) or set in the inspector (persistent listeners: the host's scenes set them through UnityEventTools, as
// the editor does; a copy of an object keeps them, pointed at the copy's parts).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    public enum UnityEventCallState { Off, EditorAndRuntime, RuntimeOnly }

    [Serializable]
    public abstract class UnityEventBase
    {
        sealed class Persistent { public Object target; public string methodName; public int parameterCount; public bool hasIntArgument; public int intArgument; public UnityEventCallState state = UnityEventCallState.RuntimeOnly; }

        readonly List<Persistent> m_Persistent = new List<Persistent>();
        [NonSerialized] readonly List<Delegate> m_Calls = new List<Delegate>();

        protected void AddCall(Delegate call) { if (call != null) m_Calls.Add(call); }
        /// <summary>
        /// Removes only the last matching delegate, where Unity's RemoveListener removes every
        /// run-time listener with the same target and method; a listener added twice is still
        /// called once after one removal here.
        /// </summary>
        protected void RemoveCall(Delegate call) { int i = m_Calls.LastIndexOf(call); if (i >= 0) m_Calls.RemoveAt(i); }
        public void RemoveAllListeners() => m_Calls.Clear();

        public int GetPersistentEventCount() => m_Persistent.Count;
        public Object GetPersistentTarget(int index) => m_Persistent[index].target;
        public string GetPersistentMethodName(int index) => m_Persistent[index].methodName;
        public void SetPersistentListenerState(int index, UnityEventCallState state) => m_Persistent[index].state = state;

        /// <summary>A persistent listener (as the editor sets one): the target's method (by its name and number of parameters), called with the int given, else the event's arguments.</summary>
        internal void AddPersistent(Object target, System.Reflection.MethodInfo method, int? intArgument) =>
            m_Persistent.Add(new Persistent { target = target, methodName = method.Name, parameterCount = method.GetParameters().Length,
                hasIntArgument = intArgument.HasValue, intArgument = intArgument ?? 0 });

        /// <summary>Calls every listener (persistent ones that are on, then run-time ones); an exception goes on to the caller.</summary>
        protected void Call(object[] args)
        {
            foreach (var p in m_Persistent.ToArray())
            {
                if (p.state == UnityEventCallState.Off || !p.target) continue;
                var m = Array.Find(p.target.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic),
                    method => method.Name == p.methodName && method.GetParameters().Length == p.parameterCount);
                if (m == null) continue;
                try { m.Invoke(p.target, m.GetParameters().Length == 0 ? null : p.hasIntArgument ? new object[] { p.intArgument } : args); }
                catch (System.Reflection.TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
            foreach (var call in m_Calls.ToArray())
                try { call.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        public void Invoke() => Call(Array.Empty<object>());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);
        public void Invoke(T0 arg0) => Call(new object[] { arg0 });
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0, T1> call) => RemoveCall(call);
        public void Invoke(T0 arg0, T1 arg1) => Call(new object[] { arg0, arg1 });
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => RemoveCall(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) => Call(new object[] { arg0, arg1, arg2 });
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2, T3> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0, T1, T2, T3> call) => RemoveCall(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3) => Call(new object[] { arg0, arg1, arg2, arg3 });
    }
}
