// Stand-in for the Unity engine: the main thread's SynchronizationContext. As in Unity, an await that began on the
// main thread continues there: the continuation is queued and run by the player loop at the start of a frame.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    sealed class MainThreadContext : SynchronizationContext
    {
        readonly Queue<(SendOrPostCallback callback, object state)> queue = new Queue<(SendOrPostCallback, object)>();
        readonly int threadId = Environment.CurrentManagedThreadId;

        /// <summary>Installs the context on the calling thread unless it already has one.</summary>
        internal static void Install()
        {
            if (Current == null) SetSynchronizationContext(new MainThreadContext());
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (queue) queue.Enqueue((d, state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Environment.CurrentManagedThreadId == threadId) { d(state); return; }
            using var done = new ManualResetEventSlim();
            Exception error = null;
            Post(_ => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } }, null);
            done.Wait();
            if (error != null) throw error;
        }

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs the continuations queued before this call; ones queued meanwhile wait for the next frame.</summary>
        internal static void RunQueued()
        {
            if (!(Current is MainThreadContext context)) return;
            int count;
            lock (context.queue) count = context.queue.Count;
            for (int i = 0; i < count; i++)
            {
                (SendOrPostCallback callback, object state) work;
                lock (context.queue) work = context.queue.Dequeue();
                try { work.callback(work.state); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
