/*
 * Provides awaitables so that `await task.ConfigureScheduler(scheduler)` resumes the awaiting
 * method on a chosen TaskScheduler. Each extension wraps the task and scheduler in an awaitable
 * struct, and its GetAwaiter hands back a prebuilt awaiter. The compiler checks IsCompleted,
 * registers the rest of the method through OnCompleted while the task is still running, and then
 * calls GetResult to get the value or rethrow.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace VaultExplorer.Common.Threading
{
    /// <summary>
    ///     Allows a task to schedule its continuation too a specific tasks scheduler
    /// </summary>
    public struct SchedulerTaskAwaitable<TResult>
    {
        private readonly SchedulerTaskAwaiter awaitable;
        public SchedulerTaskAwaitable(Task<TResult> task, TaskScheduler scheduler) => awaitable = new SchedulerTaskAwaiter(task, scheduler);
        public SchedulerTaskAwaiter GetAwaiter() => awaitable;

        // Compiler-pattern Awaiter
        public struct SchedulerTaskAwaiter : INotifyCompletion
        {
            private readonly Task<TResult> task;
            private readonly TaskScheduler scheduler;
            public SchedulerTaskAwaiter(Task<TResult> task, TaskScheduler scheduler)
            {
                this.task = task;
                this.scheduler = scheduler;
            }

            /// <summary>
            /// The continuation is queued with ContinueWith on the stored scheduler whatever the
            /// task's outcome, faults and cancellation included, so an exception surfaces only in
            /// GetResult.
            /// </summary>
            public void OnCompleted(Action continuation)
            {
                this.task.ContinueWith(x => continuation(), this.scheduler);
            }

            /// <summary>
            /// When the task has already finished, the compiler skips OnCompleted and resumes
            /// inline on the current thread, so the scheduler applies only to tasks still running
            /// at the await.
            /// </summary>
            public bool IsCompleted => this.task.IsCompleted;
            /// <summary>
            /// Rethrows the failure of a faulted or cancelled task when the await ends.
            /// </summary>
            public TResult GetResult()
            {
                // Going through the task's own awaiter rethrows the original exception rather than
                // an AggregateException, unlike Task.Result.
                return this.task.GetAwaiter().GetResult();
            }
        }
    }

    // Compiler-pattern awaitable
    public struct SchedulerTaskAwaitable
    {
        // Compiler-pattern awaiter
        public struct SchedulerTaskAwaiter : INotifyCompletion
        {
            private readonly Task task;
            private readonly TaskScheduler scheduler;
            public SchedulerTaskAwaiter(Task task, TaskScheduler scheduler)
            {
                this.task = task;
                this.scheduler = scheduler;
            }

            /// <summary>
            /// Same as the generic awaiter: the continuation runs on the stored scheduler for any
            /// task outcome.
            /// </summary>
            public void OnCompleted(Action continuation)
            {
                this.task.ContinueWith(x => continuation(), this.scheduler);
            }

            /// <summary>
            /// A task that has already finished resumes inline, without the scheduler.
            /// </summary>
            public bool IsCompleted => this.task.IsCompleted;
            /// <summary>
            /// Rethrows the failure of a faulted or cancelled task when the await ends.
            /// </summary>
            public void GetResult()
            {
                this.task.GetAwaiter().GetResult();
            }
        }

        public SchedulerTaskAwaitable(Task task, TaskScheduler scheduler)
        {
            this.awaitable = new SchedulerTaskAwaiter(task, scheduler);
        }

        public SchedulerTaskAwaiter GetAwaiter()
        {
            return this.awaitable;
        }

        private readonly SchedulerTaskAwaiter awaitable;
    }

    public static class TaskExtensions
    {
        /// <summary>
        /// Both overloads only capture the task and the scheduler; nothing is scheduled until the
        /// returned value is awaited.
        /// </summary>
        public static SchedulerTaskAwaitable ConfigureScheduler(this Task task, TaskScheduler scheduler) => new SchedulerTaskAwaitable(task, scheduler);
        public static SchedulerTaskAwaitable<TResult> ConfigureScheduler<TResult>(this Task<TResult> task, TaskScheduler scheduler) => new SchedulerTaskAwaitable<TResult>(task, scheduler);
    }
}
