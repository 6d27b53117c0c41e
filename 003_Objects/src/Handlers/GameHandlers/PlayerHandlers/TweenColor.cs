using System;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// Tweens the colour of the Graphic on its object from Config.startColor to Config.endColor
    /// over Config.duration seconds, once Tween is called.
    /// </summary>
    public class TweenColor : MonoBehaviour
    {
        [Serializable]
        public class TweenConfig
        {
            public Color startColor = Color.white;
            public Color endColor = Color.white;
            public float duration = 0.25f;
        }

        public TweenConfig Config = new TweenConfig();

        private float elapsed;
        private bool playing;

        public bool IsPlaying => playing;

        /// <summary>Puts the tween back at its start colour.</summary>
        public void Restart()
        {
            elapsed = 0f;
            playing = false;
            Apply(0f);
        }

        /// <summary>Plays the tween from where it stands.</summary>
        public void Tween() => playing = true;

        private void Update()
        {
            if (!playing) return;

            elapsed += Time.deltaTime;
            float progress = Config.duration <= 0f ? 1f : Mathf.Clamp01(elapsed / Config.duration);
            Apply(progress);

            if (progress >= 1f) playing = false;
        }

        private void Apply(float progress)
        {
            var graphic = GetComponent<Graphic>();
            if (graphic != null) graphic.color = Color.Lerp(Config.startColor, Config.endColor, progress);
        }
    }
}
