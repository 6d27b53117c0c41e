/*
 * Checks the feeding panel, where seven foods are dragged onto a mouth trigger and the last food
 * is the one the test names the spear. The task completes once all six other foods are in the
 * mouth and the spear is elsewhere. SetMonster picks the mask and background sprites by index. For
 * monster 2 the foods stay where they lie; for another monster the first six are jittered around
 * their start and the fed states are cleared. The first test opens the panel through a task round
 * and waits real frames; the second only activates the object.
 */
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.TopLevel
{
    public class FeedPooPeetatoTests
    {
        [Fact]
        public void EveryFoodButTheSpearInTheMouthAboveTheSpearFeedsTheMonsterAndCompletesTheTask()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<FeedPooPeetato>(out var go);
            var foods = Enumerable.Range(0, 7).Select(i => kit.Rect("food" + i, go.transform, 20, 20)).ToArray();
            // The foods sit in a row 60 apart, from x -300 to x 60, below the mouth at y 200.
            for (int i = 0; i < 7; i++) foods[i].localPosition = new Vector3(-300f + 60f * i, -200f);
            var mouth = kit.Rect("mouth", go.transform, 80, 80);
            mouth.localPosition = new Vector3(0f, 200f);
            Set(panel, "foods", foods);
            Set(panel, "mouthTrigger", mouth);
            Set(panel, "mouthMaskImage", kit.Image("mask", go.transform));
            Set(panel, "mouthMaskSprites", new[] { new Sprite(), new Sprite(), new Sprite() });
            Set(panel, "backgroundImage", kit.Image("background", go.transform));
            Set(panel, "backgroundSprites", new[] { new Sprite(), new Sprite(), new Sprite() });
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();

            // Monster 2 keeps the foods where they lie; feeding them below the raised spear doesn't count.
            panel.SetMonster(2);
            Assert.Equal(new Vector3(-300f, -200f), foods[0].localPosition);
            foods[6].localPosition = new Vector3(0f, 400f);
            // All six non-spear foods go exactly onto the mouth while the spear sits at y 400.
            foreach (var food in foods.Take(6)) food.localPosition = new Vector3(0f, 200f);
            Frames.Wait(0.1f);
            Assert.False(task.IsComplete);

            // Moving only the spear down, with the six still in the mouth, completes both the task
            // and the round.
            foods[6].localPosition = new Vector3(300f, -200f);
            Frames.Wait(0.1f);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void AnotherMonsterJittersTheFirstSixFoodsAroundWhereTheyStartAndForgetsWhatWasFed()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<FeedPooPeetato>(out var go);
            var foods = Enumerable.Range(0, 7).Select(i => kit.Rect("food" + i, go.transform, 20, 20)).ToArray();
            for (int i = 0; i < 7; i++) foods[i].localPosition = new Vector3(100f * i, 0f);
            Set(panel, "foods", foods);
            Set(panel, "mouthMaskImage", kit.Image("mask", go.transform));
            Set(panel, "mouthMaskSprites", new[] { new Sprite(), new Sprite() });
            Set(panel, "backgroundImage", kit.Image("background", go.transform));
            Set(panel, "backgroundSprites", new[] { new Sprite(), new Sprite() });
            go.SetActive(true);

            ((bool[])Get(panel, "foodStates"))[0] = true;
            panel.SetMonster(1);
            Assert.Same(((Sprite[])Get(panel, "backgroundSprites"))[1], ((Image)Get(panel, "backgroundImage")).sprite);
            Assert.DoesNotContain(true, (bool[])Get(panel, "foodStates"));
            for (int i = 0; i < 6; i++)
            {
                // The jitter stays within 15 on x and 5 on y of each food's start.
                Assert.InRange(foods[i].localPosition.x, 100f * i - 15f, 100f * i + 15f);
                Assert.InRange(foods[i].localPosition.y, -5f, 5f);
            }
            Assert.Equal(new Vector3(600f, 0f), foods[6].localPosition);
        }
    }
}
