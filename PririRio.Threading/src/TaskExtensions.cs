namespace PririRio.Threading
{
    using System.Threading.Tasks;
    using System.Collections.Generic;

    /// <summary>
    /// Helpers for building, checking and waiting on tasks.
    /// </summary>
    public static class TaskExtensions
    {
        /// <summary>
        /// Nuls the result.
        /// </summary>
        public static Task<T> NullResult<T>(this TaskFactory taskFactory) where T : class
        {
            // The returned task has already run to completion with a null result, so awaiting it
            // never blocks.
            var tcs = new TaskCompletionSource<T>();
            tcs.SetResult(null);
            return tcs.Task;
        }
        /// <summary>
        /// Determines whether the specified task is finished.
        /// </summary>
        /// <param name="task">The task.</param>
        public static bool IsFinished(this Task task)
        {
            // Canceled and faulted tasks count as finished here, not only successful ones.
            return task.Status == TaskStatus.Canceled || task.Status == TaskStatus.Faulted ||
                   task.Status == TaskStatus.RanToCompletion;
        }

        /// <summary>
        /// Waits for all with timeout.
        /// </summary>
        /// <param name="milliseconds">The milliseconds.</param>
        /// <param name="tasks">The task.</param>
        public static bool WaitAll(int milliseconds, params Task[] tasks)
        {
            // Returns false if the timeout elapses first; -1 waits without limit.
            return Task.WaitAll(tasks, milliseconds);
        }

        /// <summary>
        /// Lazy: each task is waited on only when its status is enumerated.
        /// </summary>
        public static IEnumerable<TaskStatus> WaitForTaskStatusses(params Task[] tasks)
        {
            foreach (var t in tasks)
                yield return t.WaitForCompletionStatus();
        }

        /// <summary>
        /// Waits until the task is finished, whatever its outcome, and returns its final status.
        /// </summary>
        public static TaskStatus WaitForCompletionStatus(this Task task)
        {
            ((System.IAsyncResult)task).AsyncWaitHandle.WaitOne();
            return task.Status;
        }
    }
}
