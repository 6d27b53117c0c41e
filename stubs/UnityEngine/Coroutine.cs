// Stand-in for the Unity engine: coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>A running coroutine: a stack of nested IEnumerators and what the top one waits on.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator Root;
        internal object waitFor;
        internal float resumeTime;
        internal int resumeFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            Root = routine;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            stack.Clear();
            owner?.coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>A yield instruction the coroutine keeps polling (once a frame) while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_WaitUntilTime = -1f;
        public float waitTime { get; set; }
        // Counted from its making (as it is yielded: Unity asks a yielded instruction at once), not from its first
        // asking in the coroutines' turn, a frame later; once over, a reuse counts from its first asking.
        public WaitForSecondsRealtime(float time) { waitTime = time; m_WaitUntilTime = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntilTime < 0f) m_WaitUntilTime = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < m_WaitUntilTime;
                if (!wait) m_WaitUntilTime = -1f;
                return wait;
            }
        }
        public override void Reset() { m_WaitUntilTime = -1f; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => m_Predicate();
    }

    /// <summary>A background operation (scene or resource load); finishes when its work is done.</summary>
    public class AsyncOperation : YieldInstruction
    {
        bool m_Done;
        internal Action work;
        public bool isDone => m_Done;
        public float progress => m_Done ? 1f : 0f;
        public event Action<AsyncOperation> completed
        {
            add { if (m_Done) value(this); else m_Completed += value; }
            remove { m_Completed -= value; }
        }
        Action<AsyncOperation> m_Completed;

        /// <summary>Called by the player loop at the start of the frame after the operation was begun; runs its work.</summary>
        internal void TryComplete()
        {
            if (m_Done) return;
            m_Done = true;
            work?.Invoke();
            m_Completed?.Invoke(this);
        }
    }
}
