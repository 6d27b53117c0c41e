// Stand-in for the Unity engine: Random, a seeded generator (seed setting: environment variable ENGINE_RANDOM_SEED, else 0).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random(int.TryParse(Environment.GetEnvironmentVariable("ENGINE_RANDOM_SEED"), out var s) ? s : 0);


        /// <summary>A float in [0,1], both ends included.</summary>
        public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);
        /// <summary>A float in [min,max], both ends included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;
        /// <summary>An int in [min,max), max excluded; min when max &lt;= min.</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static float RandomRange(float min, float max) => Range(min, max);
        public static int RandomRange(int min, int max) => Range(min, max);

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(angle) * r, Mathf.Sin(angle) * r);
            }
        }
    }
}
