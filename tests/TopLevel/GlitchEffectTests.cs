/*
 * Checks GlitchEffect writing the _Intensity float on an image's material. The value follows a
 * linear curve from 1 down to 0.5 over one second, then drops to 0, and with autoDisable set the
 * holder deactivates.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using static Tests.Frames;

namespace Tests.TopLevel
{
    public class GlitchEffectTests
    {
        [Fact]
        public void TheIntensityFollowsTheCurveOverTheDurationThenDropsToZeroAndHidesTheImage()
        {
            var holder = new GameObject("glitch", typeof(RectTransform));
            // The holder stays inactive while its fields are set, so the effect starts with all of
            // them in place when the holder is activated.
            holder.SetActive(false);
            var image = holder.AddComponent<Image>();
            image.material = new Material(Shader.Find("UI/Default"));
            var glitch = holder.AddComponent<GlitchEffect>();
            Set(glitch, "imageToApplyEffect", image);
            Set(glitch, "duration", 1f);
            Set(glitch, "delayToRefresh", 0.25f);
            Set(glitch, "animationCurve", AnimationCurve.Linear(0f, 1f, 1f, 0.5f));
            Set(glitch, "autoDisable", true);
            try
            {
                holder.SetActive(true);
                Wait(0.5f);
                // Halfway through, at 0.5 s, the linear curve gives 0.75; the check allows 0.7 to
                // 0.8 for frame timing.
                Assert.InRange(image.material.GetFloat("_Intensity"), 0.7f, 0.8f);
                Assert.NotNull(image.material.GetTexture("_NoiseTex"));

                Wait(0.6f);
                Assert.Equal(0f, image.material.GetFloat("_Intensity"));
                Assert.False(holder.activeSelf);
            }
            finally
            {
                Object.DestroyImmediate(holder);
            }
        }
    }
}
