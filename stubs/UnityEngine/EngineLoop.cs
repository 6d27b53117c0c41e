// Stand-in for the Unity engine: the player loop. Calls the MonoBehaviour messages, runs coroutines, Invoke timers and
// deferred Destroy in Unity's order; time advances by a fixed simulated step per frame so runs are repeatable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>Start of each frame, before Start/Update (the input stand-in applies its queue here).</summary>
        public static event Action FrameStarted;
        /// <summary>After each FixedUpdate pass (2D physics steps and sends triggers here).</summary>
        public static event Action FixedStepDone;
        /// <summary>After LateUpdate, coroutines and end-of-frame, before destroyed objects are removed.</summary>
        public static event Action FrameEnded;

        /// <summary>Simulated seconds per frame (setting: environment variable ENGINE_FRAME_STEP, default 1/60).</summary>
        public static float FrameStep { get; set; } =
            float.TryParse(Environment.GetEnvironmentVariable("ENGINE_FRAME_STEP"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var s) && s > 0f ? s : 1f / 60f;

        public static bool QuitRequested { get; set; }

        /// <summary>
        /// Whether frames keep to the wall clock, one a FrameStep, as a player's do (setting ENGINE_REAL_TIME=1; off by
        /// default): game time stays the fixed step, but answers that come from outside (the network) arrive in the
        /// frame they would.
        /// </summary>
        public static bool RealTime { get; set; } = Environment.GetEnvironmentVariable("ENGINE_REAL_TIME") == "1";
        static readonly System.Diagnostics.Stopwatch frameClock = System.Diagnostics.Stopwatch.StartNew();

        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<(Object obj, float time)> pendingDestroys = new List<(Object, float)>();
        internal static readonly List<AsyncOperation> pendingOperations = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        static float fixedAccumulator;

        // The engine starts on the thread that first touches it (the host's main thread).
        static EngineLoop() { MainThreadContext.Install(); }

        internal sealed class InvokeTimer
        {
            internal string methodName;
            internal float due, repeat;
        }

        /// <summary>Runs frames until maxFrames or Application.Quit; returns the frames run.</summary>
        public static int Run(int maxFrames)
        {
            int frames = 0;
            while (frames < maxFrames && !QuitRequested)
            {
                RunFrame();
                frames++;
            }
            if (QuitRequested) Application.RaiseQuit(Behaviours());
            PlayerPrefs.Save();
            return frames;
        }

        /// <summary>One frame: queued await continuations, Start, FixedUpdate steps, Update, coroutines, Invoke timers, LateUpdate, end of frame, deferred Destroy.</summary>
        public static void RunFrame()
        {
            MainThreadContext.Install();
            Time.BeginFrame(FrameStep);
            Raise(FrameStarted);
            MainThreadContext.RunQueued();
            foreach (var op in pendingOperations.ToArray())
            {
                pendingOperations.Remove(op);
                try { op.TryComplete(); } catch (Exception e) { Debug.LogException(e); }
            }
            RunStarts();

            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.BeginFixedStep();
                ForEach("FixedUpdate");
                ResumeCoroutines(c => c.waitFor is WaitForFixedUpdate);
                Raise(FixedStepDone);
                Time.EndFixedStep();
            }

            RunStarts();
            ForEach("Update");
            ResumeCoroutines(Ready);
            RunInvokes();
            ForEach("LateUpdate");
            ResumeCoroutines(c => c.waitFor is WaitForEndOfFrame);
            Raise(FrameEnded);

            foreach (var d in pendingDestroys.ToArray())
                if (d.time <= Time.time)
                {
                    pendingDestroys.Remove(d);
                    if (d.obj) d.obj.DestroyNow();
                }

            if (RealTime)
            {
                double wait = FrameStep - frameClock.Elapsed.TotalSeconds;
                if (wait > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
            frameClock.Restart();
        }

        static void Raise(Action action)
        {
            if (action == null) return;
            foreach (Action a in action.GetInvocationList())
                try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        // ---- MonoBehaviour messages ----

        static MethodInfo Message(Type type, string name)
        {
            if (messageCache.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return messageCache[(type, name)] = m;
        }

        /// <summary>Calls a method of a component; an exception is logged and the loop goes on, as in Unity.</summary>
        internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
            catch (Exception e) { Debug.LogException(e, mb); }
            return null;
        }

        internal static object Send(MonoBehaviour mb, string name)
        {
            var m = Message(mb.GetType(), name);
            return m == null ? null : Call(mb, m, null);
        }

        /// <summary>
        /// The behaviours, in their order. An await's continuation in a test runs on a pool thread (the runner's
        /// context is the test thread's), so one may be added beside the loop: the list is changed and read under its lock.
        /// </summary>
        static MonoBehaviour[] Behaviours() { lock (behaviours) return behaviours.ToArray(); }

        static void ForEach(string name)
        {
            foreach (var mb in Behaviours())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled && Message(mb.GetType(), name) is MethodInfo m) Call(mb, m, null);
        }

        static void RunStarts()
        {
            foreach (var mb in Behaviours())
            {
                if (mb.started || !mb.awoken || mb.destroyed || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                if (Send(mb, "Start") is IEnumerator routine && mb.isActiveAndEnabled) StartCoroutine(mb, routine, null);
            }
        }

        internal static void Added(MonoBehaviour mb)
        {
            var attr = (DefaultExecutionOrder)Attribute.GetCustomAttribute(mb.GetType(), typeof(DefaultExecutionOrder), true);
            mb.order = attr?.order ?? 0;
            lock (behaviours)
            {
                int i = behaviours.Count;
                while (i > 0 && behaviours[i - 1].order > mb.order) i--;
                behaviours.Insert(i, mb);
            }
            mb.registered = true;
            if (mb.gameObject.activeInHierarchy) Activate(mb);
        }

        static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Enable(mb);
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (!mb.awoken || mb.enableCalled || mb.destroyed) return;
            mb.enableCalled = true;
            Send(mb, "OnEnable");
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableCalled) return;
            mb.enableCalled = false;
            Send(mb, "OnDisable");
        }

        /// <summary>Called when a GameObject's activeSelf or parent changed: Awake/OnEnable or OnDisable over its hierarchy.</summary>
        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            Walk(go, now);
        }

        static void Walk(GameObject go, bool activate)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (activate) { if (go.activeInHierarchy) Activate(mb); }
                else
                {
                    Disable(mb);
                    foreach (var co in mb.coroutines.ToArray()) co.Stop();
                }
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf && !child.gameObject.destroyed) Walk(child.gameObject, activate);
        }

        internal static void TearDown(MonoBehaviour mb)
        {
            Disable(mb);
            if (mb.awoken) Send(mb, "OnDestroy");
            foreach (var co in mb.coroutines.ToArray()) co.Stop();
            mb.invokes.Clear();
            lock (behaviours) behaviours.Remove(mb);
        }

        /// <summary>Whether the object goes at the end of this frame (a layout built before then leaves it out).</summary>
        internal static bool DestroyPending(Object obj) => pendingDestroys.Any(d => ReferenceEquals(d.obj, obj) && d.time <= Time.time);

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!pendingDestroys.Any(d => ReferenceEquals(d.obj, obj))) pendingDestroys.Add((obj, Time.time + delay));
        }

        internal static void SendToAll(string message, object arg)
        {
            foreach (var mb in Behaviours())
            {
                if (mb.destroyed || !mb.awoken) continue;
                var m = mb.FindMethod(message);
                if (m != null) Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
        }

        // ---- Coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine(owner, routine, methodName);
            owner.coroutines.Add(co);
            running.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.waitFor = null;
            while (!co.done)
            {
                if (co.stack.Count == 0 || co.owner.destroyed) { co.Stop(); return; }
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, co.owner); co.Stop(); return; }
                if (co.done) return;
                if (!moved) { co.stack.Pop(); continue; }
                object y = top.Current;
                switch (y)
                {
                    case CustomYieldInstruction custom:
                        // As Unity does, queried in the coroutines' turn after Update (this frame's at the soonest), not at the yield.
                        co.waitFor = custom;
                        co.resumeFrame = Time.frameCount;
                        return;
                    case IEnumerator nested:
                        co.stack.Push(nested);
                        continue;
                    case Coroutine other when other.done:
                        continue;
                    case AsyncOperation op when op.isDone:
                        continue;
                    case WaitForSeconds w:
                        co.resumeTime = Time.time + w.m_Seconds;
                        break;
                }
                co.waitFor = y;
                co.resumeFrame = Time.frameCount + 1;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waitFor)
            {
                case WaitForEndOfFrame _:
                case WaitForFixedUpdate _:
                    return false;
                case WaitForSeconds _:
                    return Time.frameCount >= co.resumeFrame && Time.time >= co.resumeTime;
                case Coroutine other:
                    return other.done;
                case AsyncOperation op:
                    return op.isDone;
                case CustomYieldInstruction custom:
                    return Time.frameCount >= co.resumeFrame && !custom.keepWaiting;
                default:
                    return Time.frameCount >= co.resumeFrame;
            }
        }

        static void ResumeCoroutines(Func<Coroutine, bool> ready)
        {
            running.RemoveAll(c => c.done);
            foreach (var co in running.ToArray())
                if (!co.done && ready(co)) Step(co);
        }

        // ---- Invoke timers ----

        internal static void AddInvoke(MonoBehaviour mb, string methodName, float time, float repeat)
        {
            if (mb.FindMethod(methodName) == null)
            {
                Debug.LogError($"Trying to Invoke method: {mb.GetType().Name}.{methodName} couldn't be called.");
                return;
            }
            mb.invokes.Add(new InvokeTimer { methodName = methodName, due = Time.time + Math.Max(0f, time), repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (var mb in Behaviours())
            {
                if (mb.invokes.Count == 0 || mb.destroyed) continue;
                foreach (var timer in mb.invokes.ToArray())
                {
                    if (timer.due > Time.time) continue;
                    if (timer.repeat > 0f) timer.due += timer.repeat; else mb.invokes.Remove(timer);
                    var m = mb.FindMethod(timer.methodName);
                    if (m != null) Call(mb, m, null);
                    if (mb.destroyed) break;
                }
            }
        }
    }
}
