// Stand-in for DOTween (tween engine): Tween, Tweener, TweenerCore, Sequence and eases, written from the game's calls; not DOTween's code.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    /// <summary>
    /// Only a subset of eases exists here, and their numbers differ from DOTween's Ease, which
    /// begins with Unset and also has InOut variants, so an ease stored or cast as an int does not
    /// match the real enum.
    /// </summary>
    public enum Ease { Linear, InSine, OutSine, InQuad, OutQuad, InCubic, OutCubic, InQuart, OutQuart, InExpo, OutExpo, OutBack, InFlash }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum PathType { Linear }
    public enum PathMode { Full3D }

    public abstract class Tween
    {
        public float timeScale = 1f;
        public TweenCallback onComplete;
        internal TweenCallback onUpdate, onKill;
        internal object id, target;
        internal Ease ease = Ease.OutQuad;
        internal LoopType loopType;
        internal int loops = 1, loopIndex, born = UnityEngine.Time.frameCount;
        internal float duration, delay, delayElapsed, elapsed;
        internal bool unscaled, active = true, playing = true, started, complete, targeted;
        internal Sequence owner;

        internal Tween()
        {
            DOTween.tweens.Add(this);
        }

        internal float Full => loops < 0 ? float.PositiveInfinity : duration * loops;

        // Takes the start value (when the tween starts, after its delay) and writes the value at eased position e.
        internal abstract void Setup();
        internal abstract void Apply(float e);
        internal virtual void LoopRestart() { }

        internal virtual void Rewind()
        {
            if (!started) return;
            elapsed = 0f;
            loopIndex = 0;
            complete = false;
            Apply(Eases.Evaluate(ease, 0f));
        }

        internal void Step(float dt)
        {
            if (!playing) return;
            dt *= timeScale;
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
                delayElapsed = delay;
            }
            Goto(elapsed + dt);
        }

        // Moves to time t (loops included, delay excluded), firing OnUpdate and, at the end, OnComplete and the auto-kill.
        internal void Goto(float t)
        {
            if (!started)
            {
                // Safe mode: a shortcut tween whose target is null or destroyed is killed when it starts.
                if (targeted && (target == null || target is UnityEngine.Object o && o == null))
                {
                    UnityEngine.Debug.LogWarning("DOTween: the tween's target is null or destroyed; the tween is killed");
                    Kill(false);
                    return;
                }
                started = true;
                Setup();
            }
            bool end = t >= Full - 1e-4f;
            if (end) t = Full;
            int index = duration <= 0f || end ? Math.Max(loops, 1) - 1 : (int)(t / duration);
            float frac = duration <= 0f || end ? 1f : t / duration - index;
            if (index != loopIndex)
            {
                loopIndex = index;
                if (loopType == LoopType.Restart) LoopRestart();
            }
            if (loopType == LoopType.Yoyo && index % 2 == 1) frac = 1f - frac;
            elapsed = t;
            Apply(Eases.Evaluate(ease, frac));
            DOTween.Call(onUpdate);
            if (end && !complete)
            {
                complete = true;
                playing = false;
                DOTween.Call(onComplete);
                if (owner == null) Kill(false);
            }
        }

        // Position ct inside the owning sequence.
        internal void SeqAt(float ct)
        {
            ct -= delay;
            if (ct < 0f)
            {
                if (started && elapsed > 0f) Goto(0f);
                return;
            }
            if (!complete || ct < Full) Goto(ct);
        }

        internal void Kill(bool completeFirst)
        {
            if (!active) return;
            if (completeFirst && loops >= 0 && !complete) Goto(Full);
            if (!active) return;
            active = false;
            playing = false;
            if (this is Sequence s)
            {
                foreach (var item in s.items) item.t.Kill(false);
            }
            DOTween.Call(onKill);
        }

        internal void Restart(bool includeDelay)
        {
            Rewind();
            elapsed = 0f;
            loopIndex = 0;
            complete = false;
            delayElapsed = includeDelay ? 0f : delay;
            playing = true;
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<(float at, Tween t)> items = new List<(float at, Tween t)>();

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal void Add(float at, Tween t)
        {
            t.owner = this;
            items.Add((at, t));
            duration = Math.Max(duration, at + t.delay + t.Full);
        }

        internal override void Setup() { }

        internal override void Apply(float e)
        {
            for (int i = 0; i < items.Count && active; i++) items[i].t.SeqAt(e * duration - items[i].at);
        }

        internal override void LoopRestart()
        {
            for (int i = items.Count - 1; i >= 0; i--) items[i].t.Rewind();
        }

        internal override void Rewind()
        {
            if (!started) return;
            elapsed = 0f;
            loopIndex = 0;
            complete = false;
            LoopRestart();
        }
    }

    internal static class Eases
    {
        internal static float Evaluate(Ease ease, float t)
        {
            // The back overshoot is fixed at 1.70158, DOTween's default, and InFlash is one fixed
            // three-pulse curve; DOTween instead takes an overshoot and period per tween, and for
            // its flash eases the overshoot sets the number of flashes.
            const float back = 1.70158f;
            float u = t - 1f;
            return ease switch
            {
                Ease.InSine => 1f - MathF.Cos(t * MathF.PI / 2f),
                Ease.OutSine => MathF.Sin(t * MathF.PI / 2f),
                Ease.InQuad => t * t,
                Ease.OutQuad => 1f - u * u,
                Ease.InCubic => t * t * t,
                Ease.OutCubic => 1f + u * u * u,
                Ease.InQuart => t * t * t * t,
                Ease.OutQuart => 1f - u * u * u * u,
                Ease.InExpo => t <= 0f ? 0f : MathF.Pow(2f, 10f * u),
                Ease.OutExpo => t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t),
                Ease.OutBack => 1f + u * u * ((back + 1f) * u + back),
                // Rising flashes: 0 at the start, three pulses whose peaks grow to 1 at the end.
                Ease.InFlash => t * (1f - MathF.Cos(3f * MathF.PI * t)) / 2f,
                _ => t,
            };
        }
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal readonly DOGetter<T1> getter;
        internal readonly DOSetter<T1> setter;
        internal readonly Func<T1, T2> from;
        internal readonly Func<T2, T2, float, T1> lerp;
        internal T2 startValue, endValue;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2> from, Func<T2, T2, float, T1> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.from = from;
            this.lerp = lerp;
        }

        internal override void Setup() => startValue = from(getter());
        internal override void Apply(float e) => setter(lerp(startValue, endValue, e));
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// These option structs are empty, while DOTween's carry per-plugin settings such as snapping
    /// and axis constraints, so none of those settings exist here.
    /// </summary>
    public struct FloatOptions { }
    public struct VectorOptions { }
    public struct ColorOptions { }
    public struct QuaternionOptions { }
    public struct NoOptions { }
    public struct StringOptions { }
}
