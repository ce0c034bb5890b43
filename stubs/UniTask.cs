// Stand-in for UniTask (Cysharp.Threading.Tasks): awaitable tasks on Unity's main loop. Here a
// UniTask wraps a Task; WaitUntil is checked at the end of each engine frame.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    [AsyncMethodBuilder(typeof(CompilerServices.AsyncUniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        private static readonly List<(Func<bool> Done, TaskCompletionSource Source, CancellationToken Ct)> s_waits = new();
        private readonly Task _task;

        public UniTask(Task task) => _task = task;

        public static UniTask CompletedTask => default;

        public Task AsTask() => _task ?? Task.CompletedTask;

        /// <summary>
        /// Awaiting goes through TaskAwaiter, which resumes through the SynchronizationContext
        /// captured at the await, so a continuation waits for that context's next pump; UniTask's
        /// own awaiter runs it directly from whoever completes the task.
        /// </summary>
        public TaskAwaiter GetAwaiter() => AsTask().GetAwaiter();

        public void Forget() => AsTask().ContinueWith(t => Debug.LogException(t.Exception), TaskContinuationOptions.OnlyOnFaulted);

        public static UniTask<T> FromResult<T>(T value) => new(Task.FromResult(value));

        public static UniTask WaitUntil(Func<bool> predicate, CancellationToken cancellationToken = default)
        {
            if (s_waits.Count == 0)
            {
                Engine.FrameEnded -= CheckWaits;
                Engine.FrameEnded += CheckWaits;
            }
            var source = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            s_waits.Add((predicate, source, cancellationToken));
            return new UniTask(source.Task);
        }

        private static void CheckWaits()
        {
            // A predicate that throws is not caught here and leaves CheckWaits, whereas UniTask
            // completes that wait's task with the exception.
            foreach (var wait in s_waits.ToArray())
            {
                if (wait.Ct.IsCancellationRequested)
                {
                    wait.Source.TrySetCanceled(wait.Ct);
                }
                else if (wait.Done())
                {
                    wait.Source.TrySetResult();
                }
                else
                {
                    continue;
                }
                s_waits.Remove(wait);
            }
        }
    }

    public readonly struct UniTask<T>
    {
        private readonly Task<T> _task;

        public UniTask(Task<T> task) => _task = task;

        public Task<T> AsTask() => _task ?? Task.FromResult<T>(default);

        public TaskAwaiter<T> GetAwaiter() => AsTask().GetAwaiter();
    }
}

namespace Cysharp.Threading.Tasks.CompilerServices
{
    public struct AsyncUniTaskMethodBuilder
    {
        private AsyncTaskMethodBuilder _inner;

        public static AsyncUniTaskMethodBuilder Create() => new() { _inner = AsyncTaskMethodBuilder.Create() };
        public UniTask Task => new(_inner.Task);
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => _inner.Start(ref stateMachine);
        public void SetStateMachine(IAsyncStateMachine stateMachine) => _inner.SetStateMachine(stateMachine);
        public void SetResult() => _inner.SetResult();
        public void SetException(Exception exception) => _inner.SetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine => _inner.AwaitOnCompleted(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine => _inner.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
    }
}
