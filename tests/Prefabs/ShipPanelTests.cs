/*
 * Tests two ship task panels, set up with PanelKit and linked to a round task. In the hot-water
 * panel, TurnWaterOn toggles the tap; steam fades in while the water runs, and the task completes
 * once it has run long enough. In the door calibration panel, each slider is moved off a recorded
 * mark on opening and a light shows green near its mark. Releasing completes the task only when
 * all four marks are met.
 */
using System.Collections.Generic;
using System.Linq;
using Prefabs.UI.Task_Panels;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.Prefabs
{
    public class ShipPanelTests
    {
        /// <summary>
        /// Plain clips that fill the panel's sound list; their content is never checked.
        /// </summary>
        static AudioClip[] Clips(int count)
        {
            var clips = new AudioClip[count];
            for (int i = 0; i < count; i++) clips[i] = new AudioClip();
            return clips;
        }

        [Fact]
        public void TestHotWaterTheTapLeftOnSteamsUpAndCompletesTheRoundsTaskTurnedOffItClears()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<TestHotWater_IO>(out var go);
            GameObject Steam(string name)
            {
                // Each steam object has a puff child with a CanvasGroup and a disabled Animator,
                // which completion switches on.
                var steam = kit.Rect(name, go.transform).gameObject;
                var puff = kit.Add<CanvasGroup>("puff", steam.transform);
                puff.gameObject.AddComponent<Animator>().enabled = false;
                return steam;
            }
            kit.Add<Animator>("water", go.transform);
            Set(panel, "water", go.transform.Find("water").gameObject);
            Set(panel, "steam", Steam("steam"));
            Set(panel, "steamOverlay", Steam("overlay"));
            Set(panel, "faucet", kit.Image("faucet", go.transform));
            Set(panel, "timeToSteam", 3f);
            Set(panel, "sfxClips", Clips(6));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();

            // Turned off again, the steam clears.
            panel.TurnWaterOn();
            // With the tap on, steam has started to show after half a second.
            Frames.Wait(0.5f);
            Assert.True(panel.steamCanvas.alpha > 0f);
            // The second call turns the tap off, and the steam clears at once.
            panel.TurnWaterOn();
            Assert.Equal(0f, panel.steamCanvas.alpha);
            // With the tap off no time counts, so six seconds later the task is still open.
            Frames.Wait(6f);
            Assert.False(task.IsComplete);

            // Left on past its time (1 to 5 s), the water is hot: the task completes and the tap is reset.
            panel.TurnWaterOn();
            // 5.2 s is past the longest time the comment allows, so the task must be complete.
            Frames.Wait(5.2f);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            Assert.True(go.transform.Find("steam/puff").GetComponent<Animator>().enabled);
            Assert.Equal(0f, panel.steamCanvas.alpha);
            kit.NoErrors();
        }

        [Fact]
        public void DoorCalibrationALightTurnsGreenNearItsMarkAndReleasingWithAllFourMarksMetCompletesTheRoundsTask()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<DoorCalibaration>(out var go);
            Image[] Images(string name) => Enumerable.Range(0, 4).Select(i => kit.Image(name + i, go.transform)).ToArray();
            var lights = Images("light");
            var sliders = Enumerable.Range(0, 4).Select(i => kit.Add<Slider>("slider" + i, go.transform)).ToArray();
            // A range of 0 to 300 puts the middle at 150, the value each slider is shifted from.
            foreach (var slider in sliders) slider.maxValue = 300;
            Set(panel, "doorLights", lights);
            Set(panel, "sliders", sliders);
            Set(panel, "pulses", Images("pulse"));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();

            // Each slider is shifted off 150 on opening; the marks are the recorded values.
            var marks = (List<float>)Get(panel, "sliderValueAtRandom");
            // Rolls of fewer than four steps in all (about 2 in 10,000) leave fewer than four marks: reopened until four.
            for (int tries = 0; marks.Count < 4 && tries < 100; tries++)
            {
                // Turning the object off and on reopens the panel, which records new marks.
                go.SetActive(false);
                go.SetActive(true);
                marks = (List<float>)Get(panel, "sliderValueAtRandom");
            }
            // One mark a slider, each slider moved off its mark: let go as opened, the task stays open (the lights
            // latched meanwhile are cleared by reopening).
            Assert.Equal(4, marks.Count);
            // Released as opened, no slider sits on its mark, so the task stays open.
            EngineLoop.Run(1);
            panel.OnRelease();
            Assert.False(task.IsComplete);
            go.SetActive(false);
            go.SetActive(true);
            marks = (List<float>)Get(panel, "sliderValueAtRandom");
            for (int i = 0; i < 3; i++) sliders[i].value = marks[i];
            // Twenty away from its mark, the fourth light stays red and release does not complete
            // the task.
            sliders[3].value = marks[3] + 20;
            EngineLoop.Run(1);
            Assert.Equal(Color.green, lights[0].color);
            Assert.Equal(Color.red, lights[3].color);
            panel.OnRelease();
            Assert.False(task.IsComplete);

            // One away counts as met: all four marks now match, and release completes both the
            // task and the round.
            sliders[3].value = marks[3] + 1;
            EngineLoop.Run(1);
            panel.OnRelease();
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }
    }
}
