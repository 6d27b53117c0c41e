// Stand-in for DOTween's shortcut methods (DG.Tweening): the DO... tweens on the engine's components that the
// game calls, each tween having the component as its target.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>Tweens the source's volume.</summary>
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        { return DOTween.To(() => target.volume, v => target.volume = v, endValue, duration).On(target); }

        /// <summary>Tweens the source's pitch.</summary>
        public static Tweener DOPitch(this AudioSource target, float endValue, float duration)
        { return DOTween.To(() => target.pitch, v => target.pitch = v, endValue, duration).On(target); }

        private static float Snap(float v, bool snapping) { return snapping ? (float)Math.Round(v) : v; }

        private static Vector3 Snap(Vector3 v, bool snapping) { return snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v; }

        internal static T On<T>(this T tween, object target) where T : Tween { tween.target = target; return tween; }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        { return DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration).On(target); }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        { return target.DOScale(new Vector3(endValue, endValue, endValue), duration); }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        { return DOTween.To(() => target.position, v => target.position = Snap(v, snapping), endValue, duration).On(target); }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        { return DOTween.To(() => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration).On(target); }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.localPosition.x,
                v => { Vector3 p = target.localPosition; p.x = Snap(v, snapping); target.localPosition = p; }, endValue, duration).On(target);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.localPosition.y,
                v => { Vector3 p = target.localPosition; p.y = Snap(v, snapping); target.localPosition = p; }, endValue, duration).On(target);
        }

        /// <summary>Rotates to the given euler angles the shortest way round on each axis (RotateMode.Fast).</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = default, delta = default;
            return new Tweener(duration,
                () => { start = target.eulerAngles; delta = new Vector3(Mathf.DeltaAngle(start.x, endValue.x), Mathf.DeltaAngle(start.y, endValue.y), Mathf.DeltaAngle(start.z, endValue.z)); },
                t => target.eulerAngles = start + delta * t).On(target);
        }

        /// <summary>Shakes the position around where it stood, vibrato times a second, fading out if asked, back to its start at the end.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            Vector3 start = default;
            var offsets = new List<Vector3>();
            return new Tweener(duration, () =>
            {
                start = target.localPosition;
                offsets.Clear();
                int steps = Math.Max(2, (int)(vibrato * duration));
                double angle = random.NextDouble() * 360;
                for (int i = 0; i < steps; i++)
                {
                    float size = strength * (fadeOut ? 1f - (float)i / steps : 1f);
                    angle += 180 + (random.NextDouble() * 2 - 1) * randomness;
                    double rad = angle * Math.PI / 180;
                    offsets.Add(new Vector3((float)Math.Cos(rad) * size, (float)Math.Sin(rad) * size, 0f));
                }
                offsets.Add(Vector3.zero);
            }, t =>
            {
                float at = Math.Clamp(t, 0f, 1f) * (offsets.Count - 1);
                int i = Math.Min((int)at, offsets.Count - 2);
                Vector3 offset = offsets[i] + (offsets[i + 1] - offsets[i]) * (at - i);
                target.localPosition = Snap(start + offset, snapping);
            }).SetEase(Ease.Linear).On(target);
        }

        /// <summary>Moves the local position along a Catmull-Rom path from where it stands through the given points.</summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.CatmullRom)
        {
            // pathType is never read in this stub, so every path is a Catmull-Rom curve from the
            // current local position through the points, whereas DOTween's DOLocalPath defaults to
            // a linear path.
            var points = new List<Vector3>();
            var lengths = new List<float>();
            return new Tweener(duration, () =>
            {
                points.Clear(); lengths.Clear();
                points.Add(target.localPosition);
                points.AddRange(path);
                float total = 0f;
                lengths.Add(0f);
                for (int i = 1; i < points.Count; i++) lengths.Add(total += (points[i] - points[i - 1]).magnitude);
            }, t =>
            {
                if (points.Count < 2) return;
                float total = lengths[lengths.Count - 1], along = Math.Clamp(t, 0f, 1f) * total;
                int i = 1;
                while (i < points.Count - 1 && lengths[i] < along) i++;
                float span = lengths[i] - lengths[i - 1];
                float u = span > 0f ? (along - lengths[i - 1]) / span : 1f;
                Vector3 p0 = points[Math.Max(i - 2, 0)], p1 = points[i - 1], p2 = points[i], p3 = points[Math.Min(i + 1, points.Count - 1)];
                target.localPosition = 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
            }).On(target);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.anchoredPosition,
                v => target.anchoredPosition = snapping ? new Vector2(Snap(v.x, true), Snap(v.y, true)) : v, endValue, duration).On(target);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.anchoredPosition.y,
                v => { Vector2 p = target.anchoredPosition; p.y = Snap(v, snapping); target.anchoredPosition = p; }, endValue, duration).On(target);
        }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

        public static int DOComplete(this Component target, bool withCallbacks = false) { return DOTween.Complete(target, withCallbacks); }

        public static int DOPlayForward(this Component target) { return DOTween.PlayForward(target); }
    }
}
