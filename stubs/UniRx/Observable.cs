// Stand-in for UniRx's Observable timers and main-thread scheduler: handed on to System.Reactive's timer, run by a
// scheduler whose clock is the player loop's game time (Time.time) and whose work runs at the start of a frame.
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using UnityEngine;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<long> Timer(TimeSpan dueTime)
        { return System.Reactive.Linq.Observable.Timer(dueTime, Scheduler.MainThread); }
    }

    public static class Scheduler
    {
        public static readonly IScheduler MainThread = new PlayerLoopScheduler();

        private sealed class PlayerLoopScheduler : IScheduler
        {
            private readonly List<(float due, Action work)> queue = new List<(float, Action)>();
            private bool hooked;

            /// <summary>
            /// Now is game time counted from the Unix epoch, unlike UniRx's main-thread scheduler,
            /// whose Now is the wall clock in UTC; a DateTimeOffset due time is measured against
            /// this game time.
            /// </summary>
            public DateTimeOffset Now => DateTimeOffset.UnixEpoch + TimeSpan.FromSeconds(Time.time);

            public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action)
            { return Schedule(state, TimeSpan.Zero, action); }

            public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
            { return Schedule(state, dueTime - Now, action); }

            public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
            {
                var inner = new SerialDisposable();
                var cancel = new BooleanDisposable();
                if (!hooked) { hooked = true; EngineLoop.FrameStarted += Run; }
                queue.Add((Time.time + (float)dueTime.TotalSeconds, () => { if (!cancel.IsDisposed) inner.Disposable = action(this, state); }));
                return new System.Reactive.Disposables.CompositeDisposable(cancel, inner);
            }

            private void Run()
            {
                var due = queue.FindAll(e => e.due <= Time.time);
                queue.RemoveAll(e => e.due <= Time.time);
                foreach (var (_, work) in due) work();
            }
        }
    }
}
