// Stand-in for DOTween (engine statics and tween settings), written from the game's calls; not DOTween's code.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            EngineLoop.TweenStep += Step;
        }

        // One frame: every live top-level tween advances by the scaled (or, with SetUpdate(true), unscaled) delta,
        // from the frame after the one that made it.
        static void Step()
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.owner != null || t.born == Time.frameCount) continue;
                try
                {
                    if (t.target is UnityEngine.Object o && o == null) t.Kill(false);
                    else t.Step(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
                }
                catch (Exception e)
                {
                    // Safe mode: a getter or setter that throws kills its tween, with a warning.
                    Debug.LogWarning("DOTween: the tween's getter or setter threw " + e.GetType().Name + "; the tween is killed");
                    t.Kill(false);
                }
            }
            tweens.RemoveAll(t => !t.active || t.owner != null);
        }

        internal static void Call(TweenCallback callback)
        {
            try
            {
                callback?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static float L(float a, float b, float e) => a + (b - a) * e;
        internal static Vector2 L(Vector2 a, Vector2 b, float e) => new Vector2(L(a.x, b.x, e), L(a.y, b.y, e));
        internal static Vector3 L(Vector3 a, Vector3 b, float e) => new Vector3(L(a.x, b.x, e), L(a.y, b.y, e), L(a.z, b.z, e));
        internal static Vector4 L(Vector4 a, Vector4 b, float e) => new Vector4(L(a.x, b.x, e), L(a.y, b.y, e), L(a.z, b.z, e), L(a.w, b.w, e));
        internal static Color L(Color a, Color b, float e) => new Color(L(a.r, b.r, e), L(a.g, b.g, e), L(a.b, b.b, e), L(a.a, b.a, e));
        static float Wrap(float angle) => angle - 360f * MathF.Round(angle / 360f);

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, v => v, L);

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            new TweenerCore<int, int, NoOptions>(getter, setter, endValue, duration, v => v, (a, b, e) => (int)MathF.Round(L(a, b, e)));

        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) =>
            new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration, v => v, L);

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, v => v, L);

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
            new TweenerCore<Color, Color, ColorOptions>(getter, setter, endValue, duration, v => v, L);

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> To(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration) =>
            Rotate(getter, setter, endValue, duration, RotateMode.Fast);

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration) =>
            new TweenerCore<float, float, FloatOptions>(() => startValue, setter, endValue, duration, v => v, L);

        public static TweenerCore<Color, Color, ColorOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration) =>
            new TweenerCore<Color, Color, ColorOptions>(getter, setter, new Color(0f, 0f, 0f, endValue), duration, v => v,
                (a, b, e) => new Color(a.r, a.g, a.b, L(a.a, b.a, e)));

        // Euler rotation: Fast takes the short way per axis, FastBeyond360 the full angle, the AxisAdd modes add the end value to the start rotation.
        internal static TweenerCore<Quaternion, Vector3, QuaternionOptions> Rotate(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration, RotateMode mode) =>
            new TweenerCore<Quaternion, Vector3, QuaternionOptions>(getter, setter, endValue, duration, q => q.eulerAngles, (a, b, e) => mode switch
            {
                RotateMode.Fast => Quaternion.Euler(a + new Vector3(Wrap(b.x - a.x), Wrap(b.y - a.y), Wrap(b.z - a.z)) * e),
                RotateMode.FastBeyond360 => Quaternion.Euler(L(a, b, e)),
                RotateMode.LocalAxisAdd => Quaternion.Euler(a) * Quaternion.Euler(b * e),
                _ => Quaternion.Euler(b * e) * Quaternion.Euler(a),
            });

        public static Sequence Sequence() => new Sequence();

        public static int Kill(object targetOrId, bool complete = false) =>
            Each(t => targetOrId != null && (Equals(t.id, targetOrId) || Equals(t.target, targetOrId)), t => t.Kill(complete));

        public static int KillAll(bool complete = false) => Each(t => true, t => t.Kill(complete));

        public static int RestartAll(bool includeDelay = true) => Each(t => true, t => t.Restart(includeDelay));

        internal static int Each(Func<Tween, bool> match, Action<Tween> action)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
            {
                if (t.active && t.owner == null && match(t))
                {
                    action(t);
                    n++;
                }
            }
            return n;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween => t.SetLoops(loops, t.loopType);

        /// <summary>
        /// In this stub the loop count and loop type change at any time, while DOTween ignores
        /// SetLoops once the tween has started.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetId<T>(this T t, object objectId) where T : Tween
        {
            t.id = objectId;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(s.duration, t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Add(atPosition, t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.duration += interval;
            return s;
        }
    }

    public static class TweenExtensions
    {
        // A null tween is ignored, as the game kills tween fields that may not be set yet.
        public static void Kill(this Tween t, bool complete = false) => t?.Kill(complete);

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null) t.playing = t.active && !t.complete;
            return t;
        }

        public static void PlayForward(this Tween t) => t.Play();

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null) t.playing = false;
            return t;
        }

        public static bool IsPlaying(this Tween t) => t != null && t.active && t.playing;

        public static int Loops(this Tween t) => t.loops;

        public static YieldInstruction WaitForCompletion(this Tween t) => new TweenWait(() => t.active && !t.complete);

        public static YieldInstruction WaitForPosition(this Tween t, float position) => new TweenWait(() => t.active && t.elapsed < position);
    }

    // Coroutine wait that holds while the condition is true.
    internal sealed class TweenWait : YieldInstruction
    {
        readonly Func<bool> wait;

        internal TweenWait(Func<bool> wait)
        {
            this.wait = wait;
        }

        internal override Func<bool> KeepWaiting() => wait;
    }
}
