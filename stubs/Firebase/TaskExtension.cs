// Stand-in for Firebase.Extensions: runs a task's continuation on the thread that asked for it
// (the main thread's synchronization context where there is one).
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        public static Task ContinueWithOnMainThread(this Task task, Action<Task> continuation) =>
            task.ContinueWith(continuation, SynchronizationContext.Current != null
                ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current);

        public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation) =>
            task.ContinueWith(continuation, SynchronizationContext.Current != null
                ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current);
    }
}
