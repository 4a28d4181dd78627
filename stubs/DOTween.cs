// Stand-in for the DOTween tween plug-in (DG.Tweening, DG.Tweening.Core): moves and scales a
// Transform along an ease over the stand-in loop's simulated time; a tween stops with its target.
using System;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { OutQuad, Linear, InOutBack, OutBack, OutBounce }
    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal TweenCallback onStart, onComplete;
        internal Ease ease;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored in this stub. DOTween rounds the tweened values to whole numbers
        /// when it is true.
        /// </summary>
        public static TweenerCore DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            new TweenerCore(target, () => target.position, v => target.position = v, endValue, duration);

        public static TweenerCore DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            new TweenerCore(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static TweenerCore DOScale(this Transform target, Vector3 endValue, float duration) =>
            new TweenerCore(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static TweenerCore DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(Vector3.one * endValue, duration);
    }

    public static class TweenSettingsExtensions
    {
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>A tween of one Vector3 value; starts on the next frame, after its delay.</summary>
    public class TweenerCore : Tween
    {
        readonly Transform target;
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly float duration;
        Vector3 from, to;
        float elapsed;
        bool started;

        internal TweenerCore(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            this.target = target; this.getter = getter; this.setter = setter; to = endValue; this.duration = duration;
            Loop.steps.Add(Step);
        }

        bool Step()
        {
            if (target == null) return false;
            elapsed += Loop.FrameTime;
            if (elapsed < delay) return true;
            if (!started) { started = true; from = getter(); onStart?.Invoke(); }
            float progress = Math.Min((elapsed - delay) / duration, 1f);
            setter(from + (to - from) * Evaluate(progress));
            if (progress < 1f) return true;
            if (loops < 0 || --loops > 0)
            {
                elapsed = delay;
                if (loopType == LoopType.Yoyo) (from, to) = (to, from);
                return true;
            }
            onComplete?.Invoke();
            return false;
        }

        float Evaluate(float p)
        {
            const float c1 = 1.70158f, c2 = c1 * 1.525f, n = 7.5625f, d = 2.75f;
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.OutBack: return 1 + (c1 + 1) * (p - 1) * (p - 1) * (p - 1) + c1 * (p - 1) * (p - 1);
                case Ease.InOutBack:
                    return p < 0.5f
                        ? 2 * p * 2 * p * ((c2 + 1) * 2 * p - c2) / 2
                        : ((2 * p - 2) * (2 * p - 2) * ((c2 + 1) * (2 * p - 2) + c2) + 2) / 2;
                case Ease.OutBounce:
                    if (p < 1 / d) return n * p * p;
                    if (p < 2 / d) return n * (p -= 1.5f / d) * p + 0.75f;
                    if (p < 2.5f / d) return n * (p -= 2.25f / d) * p + 0.9375f;
                    return n * (p -= 2.625f / d) * p + 0.984375f;
                default: return 1 - (1 - p) * (1 - p);
            }
        }
    }
}
