using System;
using UnityEngine;

namespace Core
{
    /// <summary>
    /// The orrery's saved state: each ring's rotation (kept between openings) and the ring
    /// configurations, each with its default and alternative solution (the rings' target rotations).
    /// </summary>
    public partial class GameController
    {
        /// <summary>A configuration of the orrery: the rings' target rotations, and another accepted set.</summary>
        [Serializable]
        public class OrarryConf
        {
            public float[] defaultSolution;
            public float[] alternativeSolution;
        }

        private const string ORARRY_ROTATION_KEY = "OrarryRotation";

        private static readonly OrarryConf[] orarryConfs =
        {
            new OrarryConf { defaultSolution = new[] { 0f, 120f, 240f }, alternativeSolution = new[] { 0f, 240f, 120f } },
            new OrarryConf { defaultSolution = new[] { 90f, 210f, 330f }, alternativeSolution = new[] { 90f, 330f, 210f } }
        };

        /// <summary>The saved rotation of the ring (0 outer, 1 middle, 2 inner); 0 when none is saved.</summary>
        public static float GetOrarryRotation(int ring) => PlayerPrefs.GetFloat(ORARRY_ROTATION_KEY + ring, 0f);

        /// <summary>Saves the ring's rotation.</summary>
        public static void SetOrarryRotation(int ring, float rotation) => PlayerPrefs.SetFloat(ORARRY_ROTATION_KEY + ring, rotation);

        /// <summary>The orrery's configurations.</summary>
        public static OrarryConf[] GetOrarryConfs() => orarryConfs;
    }
}
