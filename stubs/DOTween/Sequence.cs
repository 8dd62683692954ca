// Stand-in for the DOTween tween library (for the engine-less build): only what the game's scripts call.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>Plays tweens on one timeline; loops, ease and OnComplete apply to the whole.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<Tween> children = new List<Tween>(); // ordered by start time
        float lastStart; // start of the last appended/joined tween
        float time;      // current timeline time inside the loop
        int loop;        // current loop index

        internal Sequence()
        {
            ease = Ease.Linear;
            DOTween.Register(this);
        }

        public Sequence Append(Tween t) => Add(t, lastStart = LoopDuration);
        public Sequence Join(Tween t) => Add(t, lastStart);
        public Sequence Insert(float atPosition, Tween t) => Add(t, atPosition);

        Sequence Add(Tween t, float at)
        {
            t.sequence = this; // the ticker drops it from independent play
            t.seqStart = at;
            int i = children.Count;
            while (i > 0 && children[i - 1].seqStart > at) i--;
            children.Insert(i, t);
            return this;
        }

        internal override float LoopDuration
        {
            get
            {
                float d = 0;
                foreach (Tween c in children) d = Math.Max(d, c.seqStart + c.Duration());
                return d;
            }
        }

        internal override bool TargetGone => children.Exists(c => c.TargetGone);

        internal override void Goto(float pos)
        {
            started = true;
            position = pos;
            Split(pos, out int target, out float local);
            if (target < loop) { Move(0); loop = 0; }
            while (loop < target)
            {
                Move(TimeAt(loop, LoopDuration));
                loop++;
                if (loopType == LoopType.Restart) Move(0);
                else if (loopType == LoopType.Incremental)
                {
                    foreach (Tween c in children) c.started = false; // re-capture starts when reached
                    time = 0;
                }
            }
            Move(TimeAt(loop, local));
        }

        float TimeAt(int l, float local) => LoopDuration * Progress(l, local);

        /// <summary>Moves the timeline to t, updating children in the direction of travel.</summary>
        void Move(float t)
        {
            bool forward = t >= time;
            int n = children.Count;
            for (int k = 0; k < n; k++)
            {
                Tween c = children[forward ? k : n - 1 - k];
                if (!c.started && t < c.seqStart) continue;
                float local = Math.Clamp(t - c.seqStart, 0f, c.Duration());
                if (c.started && local == c.position) continue;
                c.Goto(local);
            }
            time = t;
        }
    }
}
