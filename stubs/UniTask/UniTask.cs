// Stand-in for UniTask (Cysharp.Threading.Tasks): awaitable structs, builders and frame-polled waits, written from the game's calls; not UniTask's code.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public enum PlayerLoopTiming { Update, FixedUpdate }

    // The completion state behind a UniTask: done once, then runs its continuations.
    internal class Promise
    {
        bool done, observed;
        Exception error;
        Action continuation;

        internal bool IsDone => done;

        internal void OnCompleted(Action c)
        {
            if (done) c();
            else continuation += c;
        }

        internal void SetResult() => Finish(null);

        internal void SetException(Exception e) => Finish(e);

        void Finish(Exception e)
        {
            if (done) return;
            done = true;
            error = e;
            var c = continuation;
            continuation = null;
            if (c != null) c();
            else if (e != null && !(e is OperationCanceledException))
            {
                // Logged on the next frame if nobody awaited it by then.
                Loop.Add(() =>
                {
                    if (!observed) Debug.LogException(e);
                    return true;
                });
            }
        }

        /// <summary>
        /// Reading the result does not consume it, so a task here can be awaited more than once.
        /// UniTask allows a single await of a task and throws on a second one.
        /// </summary>
        internal void GetResult()
        {
            observed = true;
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }
    }

    internal sealed class Promise<T> : Promise
    {
        internal T result;
    }

    // Polls run once per frame in EngineLoop.UniTaskStep, from the frame after the one that made them; a poll returns true when it is finished.
    internal static class Loop
    {
        static readonly List<(Func<bool> poll, int frame)> polls = new List<(Func<bool>, int)>();

        static Loop()
        {
            EngineLoop.UniTaskStep += Step;
        }

        internal static void Add(Func<bool> poll) => polls.Add((poll, Time.frameCount));

        static void Step()
        {
            foreach (var p in polls.ToArray())
            {
                if (p.frame == Time.frameCount) continue;
                bool finished;
                try
                {
                    finished = p.poll();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    finished = true;
                }
                if (finished) polls.Remove(p);
            }
        }

        internal static UniTask Wait(Func<bool> done, CancellationToken ct)
        {
            var p = new Promise();
            Add(() =>
            {
                Exception error = null;
                try
                {
                    if (ct.IsCancellationRequested) error = new OperationCanceledException(ct);
                    else if (!done()) return false;
                }
                catch (Exception e)
                {
                    error = e;
                }
                if (error != null) p.SetException(error);
                else p.SetResult();
                return true;
            });
            return new UniTask(p);
        }
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        readonly Promise promise;

        internal UniTask(Promise promise)
        {
            this.promise = promise;
        }

        public Awaiter GetAwaiter() => new Awaiter(promise);

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            readonly Promise promise;

            internal Awaiter(Promise promise)
            {
                this.promise = promise;
            }

            public bool IsCompleted => promise == null || promise.IsDone;
            public void GetResult() => promise?.GetResult();
            public void OnCompleted(Action continuation) => promise.OnCompleted(continuation);
            public void UnsafeOnCompleted(Action continuation) => promise.OnCompleted(continuation);
        }

        /// <summary>
        /// The delayTiming argument is ignored here, as is the timing argument of DelayFrame and
        /// WaitUntil. Every wait polls in the one per-frame step, whereas UniTask runs it at the
        /// chosen PlayerLoop timing.
        /// </summary>
        public static UniTask Delay(TimeSpan delayTimeSpan, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            double left = delayTimeSpan.TotalSeconds;
            return Loop.Wait(() => (left -= ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) <= 1e-4, cancellationToken);
        }

        public static UniTask Delay(int millisecondsDelay, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default) =>
            Delay(TimeSpan.FromMilliseconds(millisecondsDelay), ignoreTimeScale, delayTiming, cancellationToken);

        /// <summary>
        /// Here a zero or negative count completes on the next frame: with -1, the first poll makes
        /// left -2, which is at most 0. UniTask throws ArgumentOutOfRangeException for a negative
        /// count.
        /// </summary>
        public static UniTask DelayFrame(int delayFrameCount, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            int left = delayFrameCount;
            return Loop.Wait(() => --left <= 0, cancellationToken);
        }

        public static UniTask NextFrame(CancellationToken cancellationToken) => DelayFrame(1, PlayerLoopTiming.Update, cancellationToken);

        public static UniTask WaitUntil(Func<bool> predicate, PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default) =>
            Loop.Wait(predicate, cancellationToken);
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder<>))]
    public readonly struct UniTask<T>
    {
        readonly Promise<T> promise;

        internal UniTask(Promise<T> promise)
        {
            this.promise = promise;
        }

        public Awaiter GetAwaiter() => new Awaiter(promise);

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            readonly Promise<T> promise;

            internal Awaiter(Promise<T> promise)
            {
                this.promise = promise;
            }

            /// <summary>
            /// A default UniTask&lt;T&gt; has no promise, so awaiting it throws
            /// NullReferenceException here. UniTask treats a default UniTask&lt;T&gt; as already
            /// completed with default(T).
            /// </summary>
            public bool IsCompleted => promise.IsDone;

            public T GetResult()
            {
                promise.GetResult();
                return promise.result;
            }

            public void OnCompleted(Action continuation) => promise.OnCompleted(continuation);
            public void UnsafeOnCompleted(Action continuation) => promise.OnCompleted(continuation);
        }
    }

    // Holds the boxed state machine so that every resumption runs the same copy.
    internal sealed class StateMachineBox<TStateMachine> where TStateMachine : IAsyncStateMachine
    {
        internal TStateMachine machine;
        internal void Run() => machine.MoveNext();

        internal static Action Of(ref Action moveNext, ref TStateMachine machine)
        {
            if (moveNext == null)
            {
                var box = new StateMachineBox<TStateMachine>();
                moveNext = box.Run;
                box.machine = machine;
            }
            return moveNext;
        }
    }

    public struct AsyncUniTaskMethodBuilder
    {
        Promise promise;
        Action moveNext;

        public static AsyncUniTaskMethodBuilder Create() => new AsyncUniTaskMethodBuilder { promise = new Promise() };
        public UniTask Task => new UniTask(promise);
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();
        public void SetStateMachine(IAsyncStateMachine stateMachine) { }
        public void SetResult() => promise.SetResult();
        public void SetException(Exception exception) => promise.SetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine =>
            awaiter.OnCompleted(StateMachineBox<TStateMachine>.Of(ref moveNext, ref stateMachine));

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine =>
            awaiter.UnsafeOnCompleted(StateMachineBox<TStateMachine>.Of(ref moveNext, ref stateMachine));
    }

    public struct AsyncUniTaskMethodBuilder<T>
    {
        Promise<T> promise;
        Action moveNext;

        public static AsyncUniTaskMethodBuilder<T> Create() => new AsyncUniTaskMethodBuilder<T> { promise = new Promise<T>() };
        public UniTask<T> Task => new UniTask<T>(promise);
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();
        public void SetStateMachine(IAsyncStateMachine stateMachine) { }
        public void SetException(Exception exception) => promise.SetException(exception);

        public void SetResult(T result)
        {
            promise.result = result;
            promise.SetResult();
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine =>
            awaiter.OnCompleted(StateMachineBox<TStateMachine>.Of(ref moveNext, ref stateMachine));

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine =>
            awaiter.UnsafeOnCompleted(StateMachineBox<TStateMachine>.Of(ref moveNext, ref stateMachine));
    }

    public static class UnityAsyncExtensions
    {
        public static UniTask.Awaiter GetAwaiter(this AsyncOperation asyncOperation) =>
            (asyncOperation.isDone ? default : Loop.Wait(() => asyncOperation.isDone, default)).GetAwaiter();
    }
}
