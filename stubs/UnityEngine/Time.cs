// Stand-in for the Unity engine: Time, the simulated clock the player loop advances by a fixed step each frame.
using System;

namespace UnityEngine
{
    public static class Time
    {
        static float m_DeltaTime, m_UnscaledDeltaTime;
        // The clocks add up in double, as Unity's do: float sums of 1/60 and 0.02 drift apart by seconds after hours.
        static double m_Time, m_UnscaledTime, m_FixedTime, m_FixedUnscaledTime, m_LevelLoadTime;
        static bool m_InFixedStep;
        static float m_TimeScale = 1f;

        public static float deltaTime => m_InFixedStep ? fixedDeltaTime : m_DeltaTime;
        public static float unscaledDeltaTime => m_InFixedStep ? fixedUnscaledDeltaTime : m_UnscaledDeltaTime;
        public static float time => (float)(m_InFixedStep ? m_FixedTime : m_Time);
        public static float unscaledTime => (float)(m_InFixedStep ? m_FixedUnscaledTime : m_UnscaledTime);
        /// <summary>
        /// Here this is the simulated unscaled clock, which stays fixed for the whole frame; in
        /// Unity it is real elapsed time and changes within a frame.
        /// </summary>
        public static float realtimeSinceStartup => (float)m_UnscaledTime;
        public static float timeSinceLevelLoad => (float)((m_InFixedStep ? m_FixedTime : m_Time) - m_LevelLoadTime);
        public static float fixedTime => (float)m_FixedTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => m_TimeScale > 0f ? fixedDeltaTime / m_TimeScale : fixedDeltaTime;
        /// <summary>
        /// This value is fixed here; Unity exposes maximumDeltaTime as a settable property.
        /// </summary>
        const float maximumDeltaTime = 0.3333333f;
        public static int frameCount { get; private set; }
        public static float timeScale
        {
            get => m_TimeScale;
            set { if (value < 0f) throw new ArgumentException("Time.timeScale can't be negative"); m_TimeScale = value; }
        }

        internal static void BeginFrame(float step)
        {
            frameCount++;
            m_UnscaledDeltaTime = step;
            m_UnscaledTime += step;
            m_DeltaTime = Math.Min(step, maximumDeltaTime) * m_TimeScale;
            m_Time += m_DeltaTime;
        }

        internal static void BeginFixedStep()
        {
            m_FixedTime += fixedDeltaTime;
            m_FixedUnscaledTime += fixedUnscaledDeltaTime;
            m_InFixedStep = true;
        }

        internal static void EndFixedStep() { m_InFixedStep = false; }

        internal static void LevelLoaded() { m_LevelLoadTime = m_Time; }
    }
}
