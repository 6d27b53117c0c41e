/*
 * Checks the fishing panel. Opening shows no line or fish, sets the hook at (39, -70) and links
 * the panel's gameTask to the PickUpFish chore created here. A click after more than a second
 * starts reeling, and by the next frame the rod, line and fish are showing, with one of the catch
 * sprites. The game manager, teacher and chore are kept for the length of the test.
 */
using System.Linq;
using Managers.GameManagers;
using Objects;
using Prefabs.UI.Task_Panels.Minigame_Parent.Prefabs;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class FishingTaskTests
    {
        [Fact]
        public void OpeningCastsAnEmptyLineAndAClickAfterASecondReelsInACatchOnTheHook()
        {
            using var kit = new PanelKit();
            kit.Keep(new GameObject("game")).AddComponent<GameManager>();
            kit.Keep(new GameObject("teacher")).AddComponent<Teacher>();
            var chore = kit.Keep(new GameObject("fishing chore")).AddComponent<GameTask>();
            chore.GameTaskType = GameTask.TaskTypes.PickUpFish;
            var panel = kit.Panel<FishingTask>(out var go);
            go.AddComponent<ActivityManager>();
            var hook = kit.Rect("hook", go.transform).gameObject;
            kit.Image("bob", hook.transform);
            Set(panel, "hook", hook);
            var line = kit.Image("line", go.transform);
            kit.Rect("line end", line.transform);
            Set(panel, "lineImage", line);
            var fish = kit.Image("fish", go.transform);
            Set(panel, "fishImage", fish);
            var rod = kit.Image("rod", go.transform);
            Set(panel, "rodImage", rod);
            Set(panel, "pulledRod", kit.Image("pulled rod", go.transform));
            foreach (var part in new[] { "secondaryRodLine", "goose", "gooseEyes", "gooseHat" }) Set(panel, part, kit.Image(part, go.transform));
            var catches = new[] { new Sprite(), new Sprite() };
            Set(panel, "fishSprites", catches);
            Set(panel, "sfx", go.AddComponent<SfxGroup>());
            Set(panel, "noMaterialOverride", true);
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            try
            {
                Assert.False(line.enabled || fish.enabled);
                Assert.Equal(new Vector3(39f, -70f), hook.transform.localPosition);
                Assert.Same(chore, Get(panel, "gameTask"));

                // The rod is hidden first, so its return after the catch can be seen.
                rod.enabled = false;
                // The click comes after 1.1 seconds, past the one second the test name gives.
                Frames.Wait(1.1f);
                InputQueue.Press("<Mouse>/leftButton");
                EngineLoop.RunFrame();
                // On the click frame the panel may have begun pulling or may already show the
                // fish, so either is accepted.
                Assert.True((bool)Get(panel, "_pullingItemUp") || fish.enabled);
                EngineLoop.RunFrame();
                Assert.True(rod.enabled);
                Assert.True(fish.enabled && line.enabled);
                Assert.Contains(fish.sprite, catches);
                kit.NoErrors();
            }
            finally { InputQueue.Release("<Mouse>/leftButton"); EngineLoop.RunFrame(); }
        }
    }
}
