// Stand-in for the DOTween tween library (for the engine-less build): only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public enum Ease { Linear, InQuad, OutQuad, InCubic, InOutCubic }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum LogBehaviour { ErrorsOnly }

    /// <summary>Entry point: tween and sequence factories.</summary>
    public static class DOTween
    {
        // Only a handle: the tween list lives on the component, so destroying it drops every tween.
        static TweenRunner runner;

        public static void Init(bool recycleAllByDefault = false, bool useSafeMode = true,
            LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly) { }

        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
            => new TweenerCore<int>(getter, setter, endValue, duration);
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => new TweenerCore<float>(getter, setter, endValue, duration);
        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
            => new TweenerCore<Vector2>(getter, setter, endValue, duration);
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => new TweenerCore<Vector3>(getter, setter, endValue, duration);

        /// <summary>Adds a new tween to the ticker (created on demand); it starts on the next tick.</summary>
        internal static void Register(Tween tween)
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            runner.tweens.Add(tween);
        }
    }

    /// <summary>Hidden component that advances every independent tween once per frame.</summary>
    internal sealed class TweenRunner : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        void Update()
        {
            float dt = Time.deltaTime;
            ExceptionDispatchInfo first = null;
            int count = tweens.Count; // tweens created during this tick wait for the next one
            for (int i = 0; i < count; i++)
            {
                Tween t = tweens[i];
                if (t.killed || t.sequence != null) continue;
                if (t.TargetGone) { t.killed = true; continue; }
                if (!t.playing || t.complete) continue;
                try { t.Tick(dt); }
                catch (Exception e)
                {
                    if (!t.complete) t.killed = true;
                    if (first == null) first = ExceptionDispatchInfo.Capture(e);
                    else Debug.LogError(e);
                }
            }
            tweens.RemoveAll(t => t.killed || t.sequence != null);
            first?.Throw(); // the list is consistent again; let the engine log it
        }
    }
}
