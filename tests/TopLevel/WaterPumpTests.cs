/*
 * Checks the water pump panel. Each pump step moves the water up one of three bodies and colours
 * it, and the water drops a level about every three seconds. Left idle long enough, every body
 * shows black. A knob turn then completes the task, adds three to the shared count of water pump
 * tasks done and sets the errand's bonus to 5. The shared count is saved and restored so other
 * tests see it unchanged.
 */
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class WaterPumpTests
    {
        [Fact]
        public void PumpingRaisesTheWaterThatDrainsEveryThreeSecondsAKnobTurnCountsEveryKnobAndLeftIdleTheWaterRunsBlack()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<WaterPump>(out var go);
            var bodies = Enumerable.Range(0, 3).Select(i => kit.Image("body" + i, go.transform)).ToArray();
            Set(panel, "waterBodies", bodies);
            Set(panel, "waterTips", Enumerable.Range(0, 3).Select(i => kit.Image("tip" + i, go.transform)).ToArray());
            Set(panel, "colors", new[] { Color.blue, Color.green });
            Set(panel, "knobs", Enumerable.Range(0, 3).Select(i => kit.Add<Animator>("knob" + i, go.transform)).ToArray());
            Set(panel, "audioSFX", Enumerable.Range(0, 5).Select(_ => new AudioClip()).ToArray());
            Set(panel, "taskName", "Water Pump");
            int done = CommonReferences.waterPumpTasksDone;
            try
            {
                var round = kit.TaskFor(go);
                round.ToggleInteract();
                EngineLoop.Run(2);
                // Two pump steps leave only the middle body shown, in the second colour.
                panel.NextState();
                panel.NextState();
                Assert.Equal(new[] { false, true, false }, bodies.Select(b => b.enabled));
                Assert.Equal(Color.green, bodies[1].color);
                // After one drain interval the water falls back to the first body.
                Frames.Wait(3.2f);
                Assert.Equal(new[] { true, false, false }, bodies.Select(b => b.enabled));

                // A further drain interval plus three periods of 7.2 seconds is expected to leave
                // every body enabled and black.
                Frames.Wait(3.2f + 7.2f * 3);
                Assert.All(bodies, b => Assert.True(b.enabled && b.color == Color.black));

                Assert.False(round.IsCompleted);
                panel.TryTurnKnob(1);
                // One knob turn adds three to the count, one for each knob.
                Assert.Equal(done + 3, CommonReferences.waterPumpTasksDone);
                ErrandsManager.instance.FindActiveErrand("Water Pump", out var errand);
                Assert.Equal(5, errand.bonusFound);
                Assert.True(round.IsCompleted);
                kit.NoErrors();
            }
            finally
            {
                CommonReferences.waterPumpTasksDone = done;
            }
        }
    }
}
