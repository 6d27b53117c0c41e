using System;
using System.Collections;
using Managers;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The body's effects: flashes of colour, flickers of light, and one-time animations.
    /// </summary>
    public partial class PlayerBody
    {
        public const float ANIMATION_FRAME_SECONDS = 1f / 12f;
        public const int ANIMATION_FRAMES = 12;

        /// <summary>The colour the body flashes with now, and the light radius it gives off.</summary>
        public Color FlashColor { get; private set; } = Color.clear;
        public float LightRadius { get; private set; }

        /// <summary>The animation playing now; null when none.</summary>
        public BodyAnimationData CurrentAnimation { get; private set; }

        /// <summary>
        /// Flashes the colour, between the lowest and highest strength, one pulse each period
        /// seconds, for the seconds given (infinity: until the body goes).
        /// </summary>
        public IEnumerator Flash(Color color, float lowest, float highest, float seconds)
        {
            for (float t = 0f; t < seconds; t += Time.deltaTime)
            {
                float strength = Mathf.Lerp(lowest, highest, Mathf.PingPong(t, 1f));
                FlashColor = new Color(color.r, color.g, color.b, strength);
                yield return null;
            }

            FlashColor = Color.clear;
        }

        /// <summary>Flickers a light of the radius, between the lowest and highest strength, for the seconds given.</summary>
        public IEnumerator LightFlicker(float radius, float lowest, float highest, float seconds)
        {
            for (float t = 0f; t < seconds; t += Time.deltaTime)
            {
                LightRadius = radius * Mathf.Lerp(lowest, highest, UnityEngine.Random.value);
                yield return null;
            }

            LightRadius = 0f;
        }

        /// <summary>Plays the animation once (its loops): onFrame at each frame, onEnd at the end.</summary>
        public void PlaySingleUseAnimation(BodyAnimationData animation, Action<FrameData> onFrame, Action onEnd)
        {
            CurrentAnimation = animation;
            StartCoroutine(PlayAnimation(animation, onFrame, onEnd));
        }

        private IEnumerator PlayAnimation(BodyAnimationData animation, Action<FrameData> onFrame, Action onEnd)
        {
            var frame = new FrameData { FrameDuration = ANIMATION_FRAME_SECONDS, FrameCount = ANIMATION_FRAMES };
            int frames = ANIMATION_FRAMES * Mathf.Max(1, animation.LoopCount);
            for (int i = 0; i < frames; i++)
            {
                onFrame?.Invoke(frame);
                yield return new WaitForSeconds(ANIMATION_FRAME_SECONDS);
            }

            CurrentAnimation = null;
            onEnd?.Invoke();
        }
    }
}
