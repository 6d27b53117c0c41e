/*
 * Checks that the gauge drains, is pushed into its goal, holds there and then completes its task.
 * Gauge wires every part and range of a gauge panel of any Gauge_IO type, so the values can be
 * traced exactly; the wire gauge test reuses it.
 */
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class Gauge_IOTests
    {
        /// <summary>A horizontal gauge 400 wide starting at 0.2, draining 0.5 a second, pushed 0.25 a tap, its goal 0.6 to 0.8 held for a second.</summary>
        internal static T Gauge<T>(PanelKit kit, out GameObject go) where T : Gauge_IO
        {
            var gauge = kit.Panel<T>(out go);
            Set(gauge, "gaugeRect", kit.Rect("gauge bar", go.transform, 400, 40));
            Set(gauge, "gauge", kit.Image("fill", go.transform));
            Set(gauge, "goalSignRect", kit.Rect("goal", go.transform));
            Set(gauge, "goalSign", kit.Image("goal sign", go.transform));
            Set(gauge, "highlightButtonAnim", go.AddComponent<Animator>());
            Set(gauge, "soundSource", kit.Add<AudioSource>("sound", go.transform));
            Set(gauge, "loopSource", kit.Add<AudioSource>("loop", go.transform));
            Set(gauge, "sfx", new AudioClip[0]);
            Set(gauge, "inGoalSfx", new AudioClip[0]);
            Set(gauge, "sfxCurvePitch", AnimationCurve.Linear(0f, 1f, 1f, 1f));
            Set(gauge, "goalSignColorDefault", Color.red);
            Set(gauge, "goalSignColorIn", Color.green);
            // Every range has equal ends, so the gauge gets the same values on every run.
            Set(gauge, "inGoalDuration", new MinMaxRange(1f, 1f));
            Set(gauge, "gaugeSpeedDecrease", new MinMaxRange(0.5f, 0.5f));
            Set(gauge, "startGaugeValue", new MinMaxRange(0.2f, 0.2f));
            Set(gauge, "pushButtonPower", 0.25f);
            // A centre of 0.7 and a width of 0.2 put the goal at 0.6 to 0.8.
            Set(gauge, "goalPos", new MinMaxRange(0.7f, 0.7f));
            Set(gauge, "goalWidth", new MinMaxRange(0.2f, 0.2f));
            return gauge;
        }

        [Fact]
        public void TheGaugeDrainsUntilPushedIntoItsGoalAndHoldingItThereASecondValidatesItAndCompletesTheTask()
        {
            using var kit = new PanelKit();
            var gauge = Gauge<Gauge_IO>(kit, out var go);
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var fill = (Image)Get(gauge, "gauge");
            var sign = (Image)Get(gauge, "goalSign");

            // The fill is 0.2 of the 400 wide bar, so 80 wide.
            Assert.Equal(80f, fill.rectTransform.rect.width, 1);
            Frames.Wait(0.2f);
            // Draining 0.5 a second for 0.2 s takes 0.2 to about 0.1.
            Assert.InRange((float)Get(gauge, "currentGaugeValue"), 0.05f, 0.15f);
            Assert.Equal(Color.red, sign.color);

            for (int i = 0; i < 4; i++) gauge.PushButton();
            // Four pushes of 0.25 from about 0.1 would pass 1, so the value is clamped at 1.
            Assert.Equal(1f, (float)Get(gauge, "currentGaugeValue"));
            Frames.Wait(0.5f);
            Assert.Equal(Color.green, sign.color);
            // Half a second later the value is expected just under the goal's top of 0.8, not at
            // the 0.75 a steady drain from 1 would give.
            Assert.InRange((float)Get(gauge, "currentGaugeValue"), 0.79f, 0.8f);
            Assert.False((bool)Get(gauge, "hasValidateGoal"));
            // An extra 1.1 s passes the one-second hold, so the goal is validated and the task
            // completes.
            Frames.Wait(1.1f);
            Assert.True((bool)Get(gauge, "hasValidateGoal"));
            Assert.True(round.IsCompleted);
            float held = (float)Get(gauge, "currentGaugeValue");
            // After validation, a push and half a second of draining leave the value unchanged.
            gauge.PushButton();
            Frames.Wait(0.5f);
            Assert.Equal(held, (float)Get(gauge, "currentGaugeValue"));
            kit.NoErrors();
        }
    }
}
