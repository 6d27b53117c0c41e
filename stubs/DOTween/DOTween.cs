// Stand-in for DOTween (DG.Tweening): the DOTween and DOVirtual entry points and the tween settings,
// as the game calls them.
using System;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence() { return new Sequence(); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        { return Tweener.Of(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t); }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        { return Tweener.Of(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * t)); }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        { return Tweener.Of(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t); }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        { return Tweener.Of(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t); }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        { return Tweener.Of(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t); }

        /// <summary>A virtual tween: calls the setter with a float going from startValue to endValue.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        { return To(() => startValue, setter, endValue, duration); }

        /// <summary>Kills the running tweens with this id or target; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween tween in Matching(targetOrId))
            {
                if (complete) tween.Complete();
                tween.Kill();
                count++;
            }
            return count;
        }

        /// <summary>
        /// withCallbacks is ignored in this stub: completing always runs a sequence's pending
        /// internal callbacks on the way to its end, while DOTween fires them only when
        /// withCallbacks is true.
        /// </summary>
        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            int count = 0;
            foreach (Tween tween in Matching(targetOrId)) { tween.Complete(); count++; }
            return count;
        }

        public static int PlayForward(object targetOrId)
        {
            int count = 0;
            foreach (Tween tween in Matching(targetOrId)) { tween.playing = true; count++; }
            return count;
        }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        { return Matching(targetOrId).Any(t => !alsoCheckIfIsPlaying || t.playing); }

        private static Tween[] Matching(object targetOrId)
        { return TweenManager.Running.Where(t => t.active && (Equals(t.id, targetOrId) || Equals(t.target, targetOrId))).ToArray(); }
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        { return DOTween.To(() => from, v => onVirtualUpdate(v), to, duration); }

        public static Tweener Int(int from, int to, float duration, TweenCallback<int> onVirtualUpdate)
        { return DOTween.To(() => from, v => onVirtualUpdate(v), to, duration); }

        /// <summary>Calls the callback once after the delay (in unscaled time unless ignoreTimeScale is false).</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        { return DOTween.Sequence().AppendInterval(delay).AppendCallback(callback).SetUpdate(ignoreTimeScale); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease == Ease.Unset ? Ease.OutQuad : ease; t.easeCurve = null; return t; }
        public static T SetEase<T>(this T t, UnityEngine.AnimationCurve animCurve) where T : Tween { t.easeCurve = animCurve; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independentUpdate = isIndependentUpdate; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
        public static bool IsActive(this Tween t) { return t != null && t.active; }
        public static bool IsPlaying(this Tween t) { return t != null && t.active && t.playing; }
        public static void Kill(this Tween t, bool complete = false) { if (t == null) return; if (complete) t.Complete(); t.Kill(); }

    }
}
