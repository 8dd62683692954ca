// Stand-in for the DOTween tween library (for the engine-less build): only what the game's scripts call.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Common state of tweeners and sequences: timing, loops, easing, callbacks, play state.</summary>
    public abstract class Tween
    {
        const float Epsilon = 1e-4f; // absorbs float drift of summed frame times

        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal int loops = 1; // -1 = forever
        internal LoopType loopType = LoopType.Restart;
        internal bool relative, autoKill = true;
        internal TweenCallback onComplete;
        internal Sequence sequence; // owner; a sequenced tween no longer plays on its own
        internal float seqStart;    // start time on the owner's timeline
        internal float position;    // elapsed time over all loops
        internal bool started, playing = true, complete, killed;

        internal abstract float LoopDuration { get; }
        internal abstract bool TargetGone { get; }
        /// <summary>Brings the animated values to elapsed time pos (capturing start values first if needed).</summary>
        internal abstract void Goto(float pos);

        public float Duration(bool includeLoops = true)
            => !includeLoops ? LoopDuration : loops < 0 ? float.PositiveInfinity : LoopDuration * loops;

        public bool IsPlaying() => playing && !complete && !killed;

        public void Pause() => playing = false;

        /// <summary>Stops the tween where it is; it is dropped on the next tick.</summary>
        public void Kill() => killed = true;

        /// <summary>Rewinds to the captured start values and plays again.</summary>
        public void Restart(bool includeDelay = true)
        {
            if (killed) return;
            if (TargetGone) { killed = true; return; }
            if (started) Goto(0);
            position = 0;
            complete = false;
            playing = true;
        }

        internal void Tick(float dt)
        {
            float pos = position + dt;
            bool done = LoopDuration <= 0 || (loops >= 0 && pos >= Duration() - Epsilon);
            if (done) pos = LoopDuration <= 0 ? 0 : Duration();
            Goto(pos);
            if (!done) return;
            complete = true;
            if (autoKill) killed = true;
            onComplete?.Invoke();
        }

        /// <summary>Loop index and time inside it; a loop boundary counts as the end of the earlier loop.</summary>
        internal void Split(float pos, out int loop, out float local)
        {
            float d = LoopDuration;
            if (d <= 0) { loop = 0; local = 0; return; }
            loop = (int)Math.Floor(pos / d);
            local = pos - loop * d;
            if (loop > 0 && local <= 0) { loop--; local = d; }
            if (loops > 0 && loop >= loops) { loop = loops - 1; local = d; }
        }

        /// <summary>Eased 0..1 progress inside a loop (mirrored on the way back of a yoyo).</summary>
        internal float Progress(int loop, float local)
        {
            float d = LoopDuration;
            float f = d <= 0 ? 1 : Math.Clamp(local / d, 0f, 1f);
            if (loopType == LoopType.Yoyo && (loop & 1) == 1) f = 1 - f;
            if (f <= 0 || f >= 1) return f; // the ends land exactly on start / end values
            if (curve != null) return curve.Evaluate(f);
            switch (ease)
            {
                case Ease.Linear: return f;
                case Ease.InQuad: return f * f;
                case Ease.InCubic: return f * f * f;
                case Ease.InOutCubic: return f < 0.5f ? 4 * f * f * f : 1 - (float)Math.Pow(2 - 2 * f, 3) / 2;
                default: return f * (2 - f); // OutQuad
            }
        }
    }

    /// <summary>A tween of one value between a start and an end.</summary>
    public abstract class Tweener : Tween { }

    internal sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly T endValue;
        readonly float duration;
        readonly UnityEngine.Object target;
        readonly Func<T, T, T> endFromStart; // (start, endValue) -> end when not relative; null: endValue
        bool captured;
        T start, end;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            UnityEngine.Object target = null, Func<T, T, T> endFromStart = null)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.target = target;
            this.endFromStart = endFromStart;
            DOTween.Register(this);
        }

        internal override float LoopDuration => duration;
        internal override bool TargetGone => target is not null && target == null;

        internal override void Goto(float pos)
        {
            if (!started) Capture();
            position = pos;
            Split(pos, out int loop, out float local);
            float k = loopType == LoopType.Incremental ? loop : 0;
            setter(Ops<T>.Lerp(start, end, k + Progress(loop, local)));
        }

        /// <summary>Reads the start value; a re-capture (incremental sequence loop) keeps the change.</summary>
        void Capture()
        {
            T s = getter();
            if (captured) end = Ops<T>.Add(s, Ops<T>.Sub(end, start));
            else if (relative) end = Ops<T>.Add(s, endValue);
            else end = endFromStart != null ? endFromStart(s, endValue) : endValue;
            start = s;
            captured = started = true;
        }
    }

    /// <summary>Arithmetic for the tweened value types.</summary>
    internal static class Ops<T>
    {
        internal static readonly Func<T, T, float, T> Lerp;
        internal static readonly Func<T, T, T> Add, Sub;

        static Ops()
        {
            object lerp, add, sub;
            if (typeof(T) == typeof(int))
            {
                lerp = (Func<int, int, float, int>)((a, b, t) =>
                    (int)Math.Round(a + (b - a) * (double)t, MidpointRounding.AwayFromZero));
                add = (Func<int, int, int>)((a, b) => a + b);
                sub = (Func<int, int, int>)((a, b) => a - b);
            }
            else if (typeof(T) == typeof(float))
            {
                lerp = (Func<float, float, float, float>)((a, b, t) => a + (b - a) * t);
                add = (Func<float, float, float>)((a, b) => a + b);
                sub = (Func<float, float, float>)((a, b) => a - b);
            }
            else if (typeof(T) == typeof(Vector2))
            {
                lerp = (Func<Vector2, Vector2, float, Vector2>)Vector2.LerpUnclamped;
                add = (Func<Vector2, Vector2, Vector2>)((a, b) => a + b);
                sub = (Func<Vector2, Vector2, Vector2>)((a, b) => a - b);
            }
            else if (typeof(T) == typeof(Vector3))
            {
                lerp = (Func<Vector3, Vector3, float, Vector3>)Vector3.LerpUnclamped;
                add = (Func<Vector3, Vector3, Vector3>)((a, b) => a + b);
                sub = (Func<Vector3, Vector3, Vector3>)((a, b) => a - b);
            }
            else throw new NotSupportedException("No tweening for " + typeof(T));
            Lerp = (Func<T, T, float, T>)lerp;
            Add = (Func<T, T, T>)add;
            Sub = (Func<T, T, T>)sub;
        }
    }
}
