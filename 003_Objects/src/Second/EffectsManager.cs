using System;
using System.Collections.Generic;
using UnityEngine;

namespace Second
{
    /// <summary>
    /// A screen effect's settings: its colour, offset, radius and intensity.
    /// </summary>
    [Serializable]
    public class GlowEffect
    {
        public string id;
        public Color EffectColor = Color.white;
        public float OffsetFactor = 1f;
        public float RadiusScale = 1f;
        public float Intensity = 1f;
    }

    /// <summary>
    /// The screen's effects: the glow and the ambient occlusion, by id.
    /// </summary>
    public class EffectsManager : Singleton<EffectsManager>
    {
        /// <summary>
        /// The effects applied to the camera.
        /// </summary>
        [Serializable]
        public class EffectStack
        {
            public List<GlowEffect> effects = new List<GlowEffect>
            {
                new GlowEffect { id = "Glow" },
                new GlowEffect { id = "Ambient Occlusion" }
            };
        }

        public EffectStack effect = new EffectStack();
    }
}
