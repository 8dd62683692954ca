// Stand-in for the DOTween tween library (for the engine-less build): only what the game's scripts call.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Chainable settings; each returns the tween it was called on.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            t.curve = null;
            return t;
        }

        /// <summary>The curve, evaluated on 0..1 time, gives the eased fraction.</summary>
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween
        {
            t.curve = curve;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            // This stub applies the new loop settings even to a tween that has already started,
            // with no check for it, unlike DOTween, which ignores SetLoops once the tween has
            // started.
            t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
            t.loopType = loopType;
            return t;
        }

        /// <summary>End value = start value + the given one.</summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            t.relative = isRelative;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    /// <summary>Transform shortcuts; each tween is killed silently once its Transform is destroyed.</summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Make(target, () => target.position, v => target.position = snapping ? Round(v) : v, endValue, duration);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => MoveAxis(target, false, false, endValue, duration, snapping);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => MoveAxis(target, false, true, endValue, duration, snapping);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => MoveAxis(target, true, false, endValue, duration, snapping);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => MoveAxis(target, true, true, endValue, duration, snapping);

        /// <summary>Moves one axis (x, or y) of the world or local position.</summary>
        static Tweener MoveAxis(Transform target, bool local, bool y, float endValue, float duration, bool snapping)
            => Make(target, () => { Vector3 p = local ? target.localPosition : target.position; return y ? p.y : p.x; }, v =>
            {
                Vector3 p = local ? target.localPosition : target.position;
                if (y) p.y = snapping ? Round(v) : v;
                else p.x = snapping ? Round(v) : v;
                if (local) target.localPosition = p;
                else target.position = p;
            }, endValue, duration);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Make(target, () => target.eulerAngles, v => target.rotation = Quaternion.Euler(v),
                endValue, duration, RotationEnd(mode));

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Make(target, () => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v),
                endValue, duration, RotationEnd(mode));

        /// <summary>Each tick turns by the change since the last tick, so it adds up with other rotations.</summary>
        public static Tweener DOBlendableRotateBy(this Transform target, Vector3 byValue, float duration)
        {
            Vector3 applied = Vector3.zero;
            return Make(target, () => applied, v =>
            {
                Vector3 step = v - applied;
                applied = v;
                target.rotation = target.rotation * Quaternion.Euler(step);
            }, byValue, duration, (s, by) => s + by);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => Make(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
            => Make(target, () => target.localScale.y, v =>
            {
                Vector3 s = target.localScale;
                s.y = v;
                target.localScale = s;
            }, endValue, duration);

        static Tweener Make<T>(Transform target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, T> endFromStart = null)
            => new TweenerCore<T>(getter, setter, endValue, duration, target, endFromStart);

        /// <summary>End euler angles from the start ones: Fast takes the short way per axis,
        /// FastBeyond360 goes to the given angles unwrapped, the Add modes add the given angles.</summary>
        static Func<Vector3, Vector3, Vector3> RotationEnd(RotateMode mode)
        {
            switch (mode)
            {
                case RotateMode.Fast:
                    return (s, e) => new Vector3(s.x + Delta(s.x, e.x), s.y + Delta(s.y, e.y), s.z + Delta(s.z, e.z));
                case RotateMode.FastBeyond360: return null;
                default: return (s, e) => s + e;
            }
        }

        static float Delta(float from, float to) => ((to - from) % 360 + 540) % 360 - 180;

        static float Round(float v) => (float)Math.Round(v);

        static Vector3 Round(Vector3 v) => new Vector3(Round(v.x), Round(v.y), Round(v.z));
    }
}
