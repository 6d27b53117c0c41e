// Stand-in for DOTween (DG.Tweening): tweens and sequences, advanced each frame on the player loop
// (UnityEngine.EngineLoop), with ease, delay, loops, independent update, kill, complete and callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InCubic, OutCubic, OutQuart, InExpo, OutExpo, OutCirc, InBack, OutBack }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast }

    public enum PathType { CatmullRom }

    public abstract class Tween
    {
        public object id;
        public object target;
        internal float delay, duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal UnityEngine.AnimationCurve easeCurve;
        internal bool independentUpdate, playing = true, active = true, started, complete;
        public TweenCallback onStart, onUpdate, onComplete;
        internal Sequence parent;

        protected Tween() { TweenManager.Add(this); }

        internal float FullDuration => delay + (loops < 0 ? float.PositiveInfinity : duration * loops);

        /// <summary>Moves to the given time since the tween's start (its delay included); true once it reached its end.</summary>
        internal bool Goto(float position)
        {
            if (position < delay && !started) return false;
            float local = Math.Max(0f, position - delay);
            if (!started) { started = true; Startup(); onStart?.Invoke(); }
            float full = FullDuration - delay;
            bool done = local >= full;
            if (done) local = full;
            int loop = duration > 0f ? (int)(local / duration) : 0;
            float inLoop = duration > 0f ? local - loop * duration : 0f;
            if (done && loops > 0) { loop = loops - 1; inLoop = duration; }
            float t = duration > 0f ? inLoop / duration : 1f;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) { t = 1f - t; inLoop = duration - inLoop; }
            Apply(inLoop, easeCurve != null ? easeCurve.Evaluate(t) : Evaluate(ease, t));
            onUpdate?.Invoke();
            if (done && !complete) { complete = true; onComplete?.Invoke(); }
            else if (!done) complete = false;
            return done;
        }

        internal virtual void Startup() { }

        internal abstract void Apply(float loopTime, float easedTime);

        internal void Kill()
        {
            if (!active) return;
            active = false;
            TweenManager.Remove(this);
        }

        internal void Complete()
        {
            if (!active) return;
            // For an endless loop this stub jumps to the end of the current loop and then kills
            // the tween (delay 0, duration 2, elapsed 5 gives end 6). In DOTween, completing a
            // tween with infinite loops has no effect.
            float end = loops < 0 && duration > 0f ? delay + (float)(Math.Floor(Math.Max(0f, elapsed - delay) / duration) + 1) * duration : FullDuration;
            elapsed = end;
            Goto(end);
            Kill();
        }

        private static float Evaluate(Ease ease, float t)
        {
            const float c1 = 1.70158f, c3 = c1 + 1f;
            float u = 1f - t;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - u * u * u;
                case Ease.OutQuart: return 1f - u * u * u * u;
                case Ease.InExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1f - u * u);
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1f + c3 * u * u * -u + c1 * u * u;
                default: return 1f - u * u; // OutQuad, DOTween's default ease
            }
        }
    }

    /// <summary>A tween of one value from where it stands at its start (or from a given value) to an end value.</summary>
    public class Tweener : Tween
    {
        private readonly Action startup;
        private readonly Action<float> apply;

        internal Tweener(float duration, Action startup, Action<float> apply)
        {
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        internal static Tweener Of<T>(Core.DOGetter<T> getter, Core.DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            T start = default;
            return new Tweener(duration, () => start = getter(), t => setter(lerp(start, endValue, t)));
        }

        internal override void Startup() { startup?.Invoke(); }

        internal override void Apply(float loopTime, float easedTime) { apply(easedTime); }
    }

    /// <summary>Tweens and callbacks laid out on one timeline; the nested tweens are driven by it alone.</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<(Tween tween, float at)> tweens = new List<(Tween, float)>();
        private readonly List<(TweenCallback callback, float at, bool fired)> callbacks = new List<(TweenCallback, float, bool)>();
        private float lastStart;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Insert(float at, Tween tween)
        {
            TweenManager.Remove(tween);
            tween.parent = this;
            tweens.Add((tween, at));
            lastStart = at;
            float full = tween.loops < 0 ? tween.delay + tween.duration : tween.FullDuration;
            duration = Math.Max(duration, at + full);
            return this;
        }

        public Sequence Append(Tween tween) { return Insert(duration, tween); }

        public Sequence Join(Tween tween) { return Insert(lastStart, tween); }

        public Sequence AppendInterval(float interval) { lastStart = duration; duration += interval; return this; }

        public Sequence AppendCallback(TweenCallback callback) { callbacks.Add((callback, duration, false)); return this; }

        /// <summary>
        /// easedTime is ignored in this stub, so SetEase on a Sequence changes nothing, whereas
        /// DOTween eases a sequence's whole timeline.
        /// </summary>
        internal override void Apply(float loopTime, float easedTime)
        {
            foreach (var (tween, at) in tweens.ToArray())
                if (tween.active) tween.Goto(loopTime - at);
            for (int i = 0; i < callbacks.Count; i++)
            {
                var (callback, at, fired) = callbacks[i];
                if (loopTime < at) callbacks[i] = (callback, at, false);
                else if (!fired) { callbacks[i] = (callback, at, true); callback?.Invoke(); }
            }
        }

        internal IEnumerable<Tween> Nested => tweens.ConvertAll(e => e.tween);
    }

    /// <summary>Holds the running top-level tweens and advances them once a frame.</summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> running = new List<Tween>();
        private static bool hooked;

        internal static IEnumerable<Tween> Running => running.ToArray();

        internal static void Add(Tween tween)
        {
            if (!hooked) { hooked = true; EngineLoop.FrameStarted += Update; }
            running.Add(tween);
        }

        internal static void Remove(Tween tween) { running.Remove(tween); }

        private static void Update()
        {
            foreach (Tween tween in running.ToArray())
            {
                if (!tween.active || !tween.playing) continue;
                if (tween.target is UnityEngine.Object o && o == null) { tween.Kill(); continue; }
                tween.elapsed += tween.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
                if (tween.Goto(tween.elapsed)) tween.Kill();
            }
        }
    }
}
