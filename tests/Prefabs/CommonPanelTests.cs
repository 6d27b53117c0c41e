using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.Prefabs
{
    public class CommonPanelTests
    {
        [Fact]
        public void SquashBugsEachAntGoneTakesATargetTheLastTargetEndsTheGameAndTheTaskCompletesASecondLater()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<SquashBugs_IO>(out var go);
            var field = kit.Rect("ants", go.transform, 1000, 1000);
            var ant = kit.Image("ant", field);
            ant.gameObject.SetActive(false);
            var squashed = kit.Image("squashed ant", field);
            squashed.gameObject.SetActive(false);
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            Set(panel, "antParent", field.transform);
            Set(panel, "antPrefab", ant);
            Set(panel, "squashedAntPrefab", squashed);
            Set(panel, "flipper", kit.Image("flipper", field));
            Set(panel, "flipperSprites", new[] { new Sprite(), new Sprite() });
            Set(panel, "sfx", new FastSFXGroup());
            Set(panel, "targetCount", 5);
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();

            // Ants come in at the field's sides (every other physics step) and are off it at their first step, each
            // taking a target; the fifth takes the last, and the game is won a second after it.
            int frames = 0;
            while ((int)Get(panel, "remainingTargets") > 0 && frames++ < 200) EngineLoop.Run(1);
            Assert.Equal(0, (int)Get(panel, "remainingTargets"));
            Assert.True(frames > 2);
            Frames.Wait(0.9f);
            Assert.False(task.IsComplete);
            Frames.Wait(0.2f);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }
    }
}
