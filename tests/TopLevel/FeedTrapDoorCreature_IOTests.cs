/*
 * Checks the trap door feeding panel. On open, the food shows one of the full sprites and the mask
 * is hidden. About a second after FeedFood, the food switches to that meal's eaten sprite and
 * starts falling. About a second after that, the task completes, the food image is disabled and
 * its body turns kinematic.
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
    public class FeedTrapDoorCreature_IOTests
    {
        [Fact]
        public void FoodDroppedThroughTheTrapDoorIsEatenASecondLaterAndTheTaskCompletesASecondAfterThat()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<FeedTrapDoorCreature_IO>(out var go);
            var food = kit.Image("food", go.transform);
            // Gravity starts at 0, so the later value of 1 shows that the panel turned it on.
            food.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0f;
            // There are two meals, each with a full and an eaten sprite; the eaten sprite checked
            // later is the partner of whichever full sprite was shown.
            var meals = Enumerable.Range(0, 2).Select(_ => new FeedTrapDoorCreature_IO.Food { fullSprite = new Sprite(), eatenSprite = new Sprite() }).ToArray();
            Set(panel, "food", food.gameObject);
            Set(panel, "foodSprites", meals);
            Set(panel, "door", Enumerable.Range(0, 3).Select(i => kit.Rect("door" + i, go.transform).gameObject).ToArray());
            Set(panel, "doorHandleCollider", kit.Add<BoxCollider2D>("handle", go.transform));
            Set(panel, "doorFeedCollider", kit.Add<BoxCollider2D>("hole", go.transform));
            var animator = go.AddComponent<Animator>();
            Set(panel, "animator", animator);
            var mask = kit.Rect("mask", go.transform).gameObject;
            Set(panel, "trapDoorMask", mask);
            Set(panel, "soundMonsterSource", kit.Add<AudioSource>("monster", go.transform));
            Set(panel, "soundTrapSource", kit.Add<AudioSource>("trap", go.transform));
            foreach (var clips in new[] { "chompSfxList", "blurpSfxList", "trapOpenSfxList", "trapCloseSfxList" })
                Set(panel, clips, new[] { new AudioClip() });
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();

            Sprite full = food.sprite;
            Assert.Contains(full, meals.Select(m => m.fullSprite));
            Assert.False(mask.activeSelf);
            panel.FeedFood();
            Frames.Wait(1.1f);
            // At 1.1 seconds the food is eaten and falling, but the task is not yet done.
            Assert.Same(meals.Single(m => m.fullSprite == full).eatenSprite, food.sprite);
            Assert.Equal(1f, food.GetComponent<Rigidbody2D>().gravityScale);
            Assert.False(task.IsComplete);
            // Another second, 2.1 seconds in all, completes it.
            Frames.Wait(1f);
            Assert.True(task.IsComplete);
            Assert.False(food.enabled);
            Assert.Equal(RigidbodyType2D.Kinematic, food.GetComponent<Rigidbody2D>().bodyType);
            kit.NoErrors();
        }
    }
}
