// Stand-in for UniTask's DOTween glue (await tween, ToUniTask, WithCancellation, AwaitForComplete), written from the game's calls; not UniTask's code.
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using Cysharp.Threading.Tasks;
using DG.Tweening;

// In the global namespace so that `await tween` binds with or without `using Cysharp.Threading.Tasks;`.
public static class DOTweenAwaitExtensions
{
    public static DOTweenAsyncExtensions.TweenAwaiter GetAwaiter(this Tween tween) => new DOTweenAsyncExtensions.TweenAwaiter(tween);
}

namespace Cysharp.Threading.Tasks
{
    public enum TweenCancelBehaviour { Kill }

    public static class DOTweenAsyncExtensions
    {
        // Resumes when the tween is killed (auto-kill does it right after completion); the continuation replaces onKill.
        public readonly struct TweenAwaiter : ICriticalNotifyCompletion
        {
            readonly Tween tween;

            internal TweenAwaiter(Tween tween)
            {
                this.tween = tween;
            }

            public bool IsCompleted => !tween.active;
            public TweenAwaiter GetAwaiter() => this;
            public void GetResult() { }
            public void OnCompleted(Action continuation) => UnsafeOnCompleted(continuation);
            public void UnsafeOnCompleted(Action continuation) => tween.onKill = () => continuation();
        }

        public static UniTask ToUniTask(this Tween tween, TweenCancelBehaviour tweenCancelBehaviour = TweenCancelBehaviour.Kill, CancellationToken cancellationToken = default) =>
            Wait(tween, false, cancellationToken);

        public static UniTask WithCancellation(this Tween tween, CancellationToken cancellationToken) => Wait(tween, false, cancellationToken);

        public static UniTask AwaitForComplete(this Tween tween, TweenCancelBehaviour tweenCancelBehaviour = TweenCancelBehaviour.Kill, CancellationToken cancellationToken = default) =>
            Wait(tween, true, cancellationToken);

        // Completes when the tween is killed (or completes, if asked); cancelling the token kills the tween.
        static UniTask Wait(Tween tween, bool onComplete, CancellationToken cancellationToken)
        {
            if (!tween.active) return default;
            var p = new Promise();
            var registration = default(CancellationTokenRegistration);
            TweenCallback done = () =>
            {
                registration.Dispose();
                p.SetResult();
            };
            tween.onKill += done;
            if (onComplete) tween.onComplete += done;
            registration = cancellationToken.Register(() => tween.Kill());
            return new UniTask(p);
        }
    }
}
