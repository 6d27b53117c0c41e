// Stand-in for the Unity engine: AnimationCurve (Hermite spline through keyframes) and Gradient (colour keys over 0..1).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;
        public Keyframe[] keys { get => m_Keys.ToArray(); set => m_Keys = value.OrderBy(k => k.time).ToList(); }
        public int length => m_Keys.Count;
        public Keyframe this[int index] => m_Keys[index];

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }
        public static AnimationCurve Constant(float timeStart, float timeEnd, float value) =>
            new AnimationCurve(new Keyframe(timeStart, value), new Keyframe(timeEnd, value));


        public float Evaluate(float time)
        {
            if (m_Keys.Count == 0) return 0f;
            Keyframe first = m_Keys[0], last = m_Keys[m_Keys.Count - 1];
            float span = last.time - first.time;
            if (span > 0f && (time < first.time && preWrapMode is WrapMode.Loop or WrapMode.PingPong || time > last.time && postWrapMode is WrapMode.Loop or WrapMode.PingPong))
            {
                var mode = time < first.time ? preWrapMode : postWrapMode;
                time = first.time + (mode == WrapMode.Loop ? Mathf.Repeat(time - first.time, span) : Mathf.PingPong(time - first.time, span));
            }
            if (time <= first.time) return first.value;
            if (time >= last.time) return last.value;
            int i = 1;
            while (m_Keys[i].time < time) i++;
            Keyframe a = m_Keys[i - 1], b = m_Keys[i];
            float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
            // This stub reads every tangent as a plain slope. Unity treats an infinite tangent as
            // a step that holds the key's value, while here such a tangent makes the result
            // infinite or NaN.
            return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
        }
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha, time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        [SerializeField] GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        [SerializeField] GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };



        public Color Evaluate(float time)
        {
            Color c = Sample(m_ColorKeys.Length, i => m_ColorKeys[i].time, i => (Vector4)m_ColorKeys[i].color, time);
            c.a = Sample(m_AlphaKeys.Length, i => m_AlphaKeys[i].time, i => new Vector4(m_AlphaKeys[i].alpha, 0f, 0f, 0f), time).x;
            return c;
        }

        Vector4 Sample(int count, Func<int, float> timeOf, Func<int, Vector4> valueOf, float time)
        {
            if (count == 0) return Vector4.one;
            if (time <= timeOf(0)) return valueOf(0);
            for (int i = 1; i < count; i++)
                if (time <= timeOf(i))
                {
                    float t = (time - timeOf(i - 1)) / Math.Max(1E-06f, timeOf(i) - timeOf(i - 1));
                    return Vector4.Lerp(valueOf(i - 1), valueOf(i), t);
                }
            return valueOf(count - 1);
        }
    }
}
