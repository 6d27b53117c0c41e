using Handlers.GameHandlers.SpecialBehaviour;
using UnityEngine;

namespace Host
{
    public static partial class StartSettings
    {
        /// <summary>
        /// The fog of war's values: the view reaches 8 units all around (360 degrees, 180 rays a turn, recomputed each
        /// step), stopped by the colliders on the "Walls" layer; the players are on the default layer. Voices fade with the
        /// distance up to the view's reach; the experimental behaviour (a wall between halves a voice) is off. The
        /// flashlight, when a mode turns it on, is a 90 degree cone.
        /// </summary>
        public static void Apply(FogOfWar fog)
        {
            fog.layerMask = LayerMask.GetMask("Walls");
            fog.playerLayerMask = LayerMask.GetMask("Default");
            fog.voiceLayerMask = LayerMask.GetMask("Walls");
            fog.baseViewDistance = 8f;
            Host.SceneBuilder.Set(fog, "fieldOfView", 360);
            Host.SceneBuilder.Set(fog, "accuracy", 180);
            Host.SceneBuilder.Set(fog, "recomputeMeshEveryXFrame", 1);
            fog.useExperimentalVoiceBehaviour = false;
            fog.targetFlashlightAngle = 90f;
            Host.SceneBuilder.Set(fog, "flashLightLerpSpeed", (CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat)5f);
        }

        /// <summary>The world mic's buttons (centre and size in world units, before the main camera, at the view's top): the mic's and the headphones'.</summary>
        public static readonly Rect[] WorldMicButtons = { new Rect(-1f, 4f, 1f, 1f), new Rect(1f, 4f, 1f, 1f) };

        /// <summary>The HUD's mic button is a coloured one (it follows the lobby's type and joins the mic buttons' list).</summary>
        public static void Apply(MicButtonManager mic)
        {
            mic.isColored = true;
        }
    }
}
