// Stand-in for Cysharp's UniTask: an awaitable written as `async UniTask`, handed on to the .NET task builder;
// its continuations run where the awaited work completes (the player loop's context when awaited there).
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Cysharp.Threading.Tasks
{
    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        private readonly Task task;

        internal UniTask(Task task) { this.task = task; }

        public TaskAwaiter GetAwaiter() { return (task ?? Task.CompletedTask).GetAwaiter(); }

        /// <summary>Runs the task without awaiting it; a fault is logged, as UniTask reports unobserved faults.</summary>
        public void Forget()
        {
            if (task == null) return;
            if (task.IsCompleted) { Report(task); return; }
            task.ContinueWith(Report, TaskContinuationOptions.ExecuteSynchronously);
        }

        private static void Report(Task t)
        {
            if (t.IsFaulted) UnityEngine.Debug.LogException(t.Exception.InnerException ?? t.Exception);
        }
    }

    public struct AsyncUniTaskMethodBuilder
    {
        private AsyncTaskMethodBuilder builder;

        public static AsyncUniTaskMethodBuilder Create() { return new AsyncUniTaskMethodBuilder { builder = AsyncTaskMethodBuilder.Create() }; }
        public UniTask Task => new UniTask(builder.Task);
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine { builder.Start(ref stateMachine); }
        public void SetStateMachine(IAsyncStateMachine stateMachine) { builder.SetStateMachine(stateMachine); }
        public void SetResult() { builder.SetResult(); }
        public void SetException(Exception exception) { builder.SetException(exception); }
        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine { builder.AwaitOnCompleted(ref awaiter, ref stateMachine); }
        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine { builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine); }
    }
}
