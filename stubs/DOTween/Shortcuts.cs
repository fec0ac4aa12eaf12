// Stand-in for DOTween (shortcut extensions and the UI/Sprite/Audio modules), written from the game's calls; not DOTween's code.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        internal static T On<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            t.targeted = true;
            return t;
        }

        internal static float Snap(float v, bool snapping) => snapping ? MathF.Round(v) : v;
        internal static Vector3 Snap(Vector3 v, bool snapping) => new Vector3(Snap(v.x, snapping), Snap(v.y, snapping), Snap(v.z, snapping));
        static Vector3 X(Vector3 v, float x) => new Vector3(x, v.y, v.z);
        static Vector3 Y(Vector3 v, float y) => new Vector3(v.x, y, v.z);

        // Parabolic hops: 0 at each hop's ends, 1 at its middle.
        internal static float Hop(float e, int numJumps)
        {
            float f = e * numJumps - MathF.Floor(e * numJumps);
            return 4f * f * (1f - f);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.To(() => target.position, v => target.position = Snap(v, snapping), endValue, duration).On(target);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            DOTween.To(() => target.position, v => target.position = X(target.position, Snap(v.x, snapping)), new Vector3(endValue, 0f, 0f), duration).On(target);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.To(() => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration).On(target);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            DOTween.To(() => target.localPosition, v => target.localPosition = X(target.localPosition, Snap(v.x, snapping)), new Vector3(endValue, 0f, 0f), duration).On(target);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            DOTween.To(() => target.localPosition, v => target.localPosition = Y(target.localPosition, Snap(v.y, snapping)), new Vector3(0f, endValue, 0f), duration).On(target);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration).On(target);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration) =>
            DOTween.To(() => target.localScale, v => target.localScale = X(target.localScale, v.x), new Vector3(endValue, 0f, 0f), duration).On(target);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration) =>
            DOTween.To(() => target.localScale, v => target.localScale = Y(target.localScale, v.y), new Vector3(0f, endValue, 0f), duration).On(target);

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.Rotate(() => target.rotation, q => target.rotation = q, endValue, duration, mode).On(target);

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.Rotate(() => target.localRotation, q => target.localRotation = q, endValue, duration, mode).On(target);

        public static TweenerCore<Quaternion, Quaternion, NoOptions> DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration) =>
            new TweenerCore<Quaternion, Quaternion, NoOptions>(() => target.localRotation, q => target.localRotation = q, endValue, duration, q => q, Quaternion.Slerp).On(target);

        // Shakes localPosition around its start: a new direction vibrato times a second, fading out if asked, back at the start at the end.
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true) =>
            new TweenerCore<Vector3, Vector3, VectorOptions>(() => target.localPosition, v => target.localPosition = Snap(v, snapping), strength, duration, v => v, (a, b, e) =>
            {
                if (e >= 1f) return a;
                // This stub ignores randomness: the angle steps by a fixed 2.4 radians every
                // 1/vibrato seconds, so at vibrato 10 and 0.35 s elapsed it is 3 * 2.4 = 7.2.
                // DOTween instead picks each shake direction at random within randomness degrees.
                float angle = (int)(e * duration * vibrato) * 2.4f;
                float amount = fadeOut ? 1f - e : 1f;
                return a + new Vector3(MathF.Cos(angle) * b.x, MathF.Sin(angle) * b.y, MathF.Sin(angle * 0.7f) * b.z) * amount;
            }).On(target);

        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            var s = DOTween.Sequence().On(target);
            s.Append(new TweenerCore<Vector3, Vector3, VectorOptions>(() => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration, v => v,
                (a, b, e) => DOTween.L(a, b, e) + new Vector3(0f, jumpPower * Hop(e, numJumps), 0f)).SetEase(Ease.Linear));
            return s;
        }

        // Moves position from where it is through the waypoints at constant speed.
        public static TweenerCore<Vector3, Vector3[], VectorOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D) =>
            new TweenerCore<Vector3, Vector3[], VectorOptions>(() => target.position, v => target.position = v, path, duration, v => Prepend(v, path), (p, _, e) =>
            {
                // This stub never reads pathType or pathMode, so a CatmullRom path runs along
                // straight segments between the waypoints, while DOTween draws a curve through
                // them.
                float total = 0f;
                for (int i = 1; i < p.Length; i++) total += Vector3.Distance(p[i - 1], p[i]);
                float d = e * total;
                for (int i = 1; i < p.Length; i++)
                {
                    float seg = Vector3.Distance(p[i - 1], p[i]);
                    if (d <= seg || i == p.Length - 1) return seg > 0f ? DOTween.L(p[i - 1], p[i], Math.Min(d / seg, 1f)) : p[i];
                    d -= seg;
                }
                return p[0];
            }).On(target);

        static Vector3[] Prepend(Vector3 start, Vector3[] path)
        {
            var p = new Vector3[path.Length + 1];
            p[0] = start;
            path.CopyTo(p, 1);
            return p;
        }

        public static TweenerCore<float, float, FloatOptions> DOFloat(this Material target, float endValue, string property, float duration) =>
            DOTween.To(() => target.GetFloat(property), v => target.SetFloat(property, v), endValue, duration).On(target);

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Material target, Color endValue, float duration) =>
            DOTween.To(() => target.color, c => target.color = c, endValue, duration).On(target);

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Material target, Color endValue, string property, float duration) =>
            DOTween.To(() => target.GetColor(property), c => target.SetColor(property, c), endValue, duration).On(target);

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Material target, float endValue, float duration) =>
            DOTween.ToAlpha(() => target.color, c => target.color = c, endValue, duration).On(target);

        public static TweenerCore<Vector4, Vector4, VectorOptions> DOVector(this Material target, Vector4 endValue, string property, float duration) =>
            new TweenerCore<Vector4, Vector4, VectorOptions>(() => target.GetVector(property), v => target.SetVector(property, v), endValue, duration, v => v, DOTween.L).On(target);

        public static TweenerCore<float, float, FloatOptions> DOIntensity(this Light target, float endValue, float duration) =>
            DOTween.To(() => target.intensity, v => target.intensity = v, endValue, duration).On(target);

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Light target, Color endValue, float duration) =>
            DOTween.To(() => target.color, c => target.color = c, endValue, duration).On(target);

        public static TweenerCore<float, float, FloatOptions> DOFieldOfView(this Camera target, float endValue, float duration) =>
            DOTween.To(() => target.fieldOfView, v => target.fieldOfView = v, endValue, duration).On(target);

        /// <summary>
        /// This stub ignores withCallbacks and only matches tweens whose target is this component.
        /// DOTween's DOComplete also matches tweens whose id is the component, and there
        /// withCallbacks only affects a Sequence's inner callbacks.
        /// </summary>
        public static int DOComplete(this Component target, bool withCallbacks = false) =>
            DOTween.Each(t => Equals(t.target, target) && t.loops >= 0, t => t.Goto(t.Full));

        /// <summary>
        /// Only tweens whose target is this component are killed here. DOTween's DOKill also kills
        /// tweens whose id is the component.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) =>
            DOTween.Each(t => Equals(t.target, target), t => t.Kill(complete));
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration) =>
            DOTween.ToAlpha(() => target.color, c => target.color = c, endValue, duration).On(target);

        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration) =>
            DOTween.To(() => target.alpha, v => target.alpha = v, endValue, duration).On(target);

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Graphic target, Color endValue, float duration) =>
            DOTween.To(() => target.color, c => target.color = c, endValue, duration).On(target);

        public static TweenerCore<float, float, FloatOptions> DOFillAmount(this Image target, float endValue, float duration) =>
            DOTween.To(() => target.fillAmount, v => target.fillAmount = v, endValue, duration).On(target);

        // Types the end text over the old one, character by character; what is left of the old text goes at the end.
        public static TweenerCore<string, string, StringOptions> DOText(this Text target, string endValue, float duration, bool richTextEnabled = true) =>
            new TweenerCore<string, string, StringOptions>(() => target.text, s => target.text = s, endValue ?? "", duration, s => s ?? "", (a, b, e) =>
            {
                // This stub ignores richTextEnabled, so rich-text tags are typed out character by
                // character as plain text. With richTextEnabled true, DOTween reads the tags as
                // markup and does not type them out.
                int n = (int)MathF.Round(e * b.Length);
                return b.Substring(0, n) + (e < 1f && a.Length > n ? a.Substring(n) : "");
            }).On(target);

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            DOTween.To(() => target.anchoredPosition, v => target.anchoredPosition = ShortcutExtensions.Snap(v, snapping), endValue, duration).On(target);

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            DOTween.To(() => target.anchoredPosition, v => target.anchoredPosition = new Vector2(ShortcutExtensions.Snap(v.x, snapping), target.anchoredPosition.y), new Vector2(endValue, 0f), duration).On(target);

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            DOTween.To(() => target.anchoredPosition, v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, ShortcutExtensions.Snap(v.y, snapping)), new Vector2(0f, endValue), duration).On(target);

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            DOTween.To(() => target.sizeDelta, v => target.sizeDelta = ShortcutExtensions.Snap(v, snapping), endValue, duration).On(target);

        public static Sequence DOJumpAnchorPos(this RectTransform target, Vector2 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            var s = DOTween.Sequence().On(target);
            s.Append(new TweenerCore<Vector2, Vector2, VectorOptions>(() => target.anchoredPosition, v => target.anchoredPosition = ShortcutExtensions.Snap(v, snapping), endValue, duration, v => v,
                (a, b, e) => DOTween.L(a, b, e) + new Vector2(0f, jumpPower * ShortcutExtensions.Hop(e, numJumps))).SetEase(Ease.Linear));
            return s;
        }
    }

    public static class DOTweenModuleSprite
    {
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this SpriteRenderer target, float endValue, float duration) =>
            DOTween.ToAlpha(() => target.color, c => target.color = c, endValue, duration).On(target);
    }

    public static class DOTweenModuleAudio
    {
        public static TweenerCore<float, float, FloatOptions> DOPitch(this AudioSource target, float endValue, float duration) =>
            DOTween.To(() => target.pitch, v => target.pitch = v, endValue, duration).On(target);
    }
}
