/*
 * Tests two Consulting panels by setting their private fields, opening them, and then moving the
 * mouse through InputQueue while frames pass. ReplaceWheel is checked for several things: it turns
 * only while grabbed, swaps wheels after the needed rotation, counts an exit-timer mistake and
 * resets, and turns the broken wheel again after a close and reopen. PullBasketFromWell_IO is
 * checked for opening on one shown path with the well at that path's start, and for moving the
 * basket with the pointer only while pulling.
 */
using System.Linq;
using Prefabs.UI.Task_Panels.Consulting;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static Tests.Fields;

namespace Tests.Prefabs
{
    public class ConsultingPanelTests
    {
        [Fact]
        public void ReplaceWheelTurningTheGrabbedWheelItsFullTurnsSwapsInTheNewWheelThenTheExitTimerRunOutCountsAMistakeAndRestarts()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<ReplaceWheel>(out var go);
            // SystemGameStates and MiniGameController sit on the panel's own object, where
            // WheelFixed and Mistakes are read.
            var states = go.AddComponent<SystemGameStates>();
            var mistakes = go.AddComponent<MiniGameController>();
            var hub = kit.Rect("hub", go.transform);
            // The hub is at screen point (960, 340), so the pointer later placed at (760, 340) is
            // 200 pixels to its left at the same height.
            hub.position = new Vector3(960, 340);
            var broken = kit.Rect("broken wheel", go.transform);
            var arrows = Enumerable.Range(0, 2).Select(i => kit.Rect("arrow" + i, go.transform).gameObject).ToArray();
            Set(panel, "rotateObject", hub);
            Set(panel, "brokenWheel", broken);
            var fresh = kit.Rect("new wheel", go.transform);
            Set(panel, "newWheel", fresh);
            Set(panel, "rotateArrows", arrows);
            // 100 degrees of turning are needed; at no more than 10 degrees a step, the swap
            // cannot come before ten steps.
            Set(panel, "totalRotationNeeded", 100f);
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            Set(panel, "gamepadCursor", kit.Cursor());
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            // Opening through the round places the broken wheel at (-400, 0), unfixed, which is
            // where a mistake later returns it.
            Assert.Equal(new Vector2(-400, 0), broken.anchoredPosition);
            Assert.False(states.WheelFixed);

            // Not grabbed, the pointer turns nothing; grabbed, the wheel turns toward it (at most 10 degrees a step).
            InputQueue.Move("<Mouse>/position", new Vector2(760, 340));
            Frames.Wait(0.1f);
            Assert.Equal(Quaternion.identity, broken.rotation);
            panel.GrabWheel(true);
            Frames.Wait(0.1f);
            Assert.NotEqual(Quaternion.identity, broken.rotation);

            // Turned its full turns, the broken wheel rolls off and the new one comes in, the arrows shown meanwhile.
            Frames.Wait(1.2f);
            Assert.True(arrows[0].activeSelf);
            Assert.NotEqual(new Vector2(-400, 0), broken.anchoredPosition);
            Frames.Wait(4f);
            Assert.False(arrows[0].activeSelf);
            Assert.Same(fresh, Get(panel, "currentWheel"));

            // The exit timer run out on the new wheel is a mistake, and the panel starts over on the broken wheel.
            panel.GrabWheel(false);
            // The exit timer runs out within 2.2 s, and the mistake is counted on the
            // MiniGameController of the same object.
            panel.ChangeExitTimer(true);
            Frames.Wait(2.2f);
            Assert.Equal(1, mistakes.Mistakes);
            Assert.Same(broken, Get(panel, "currentWheel"));
            Assert.Equal(new Vector2(-400, 0), broken.anchoredPosition);
            kit.NoErrors();
        }
        [Fact]
        public void ReplaceWheelClosedWhileTheWheelsSwapTurnsTheBrokenWheelAgainOnReopening()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<ReplaceWheel>(out var go);
            go.AddComponent<MiniGameController>();
            var hub = kit.Rect("hub", go.transform);
            hub.position = new Vector3(960, 340);
            var broken = kit.Rect("broken wheel", go.transform);
            Set(panel, "rotateObject", hub);
            Set(panel, "brokenWheel", broken);
            Set(panel, "newWheel", kit.Rect("new wheel", go.transform));
            Set(panel, "rotateArrows", Enumerable.Range(0, 2).Select(i => kit.Rect("arrow" + i, go.transform).gameObject).ToArray());
            Set(panel, "totalRotationNeeded", 100f);
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            Set(panel, "gamepadCursor", kit.Cursor());
            // Here the round is not toggled: the panel is opened by activating the parent object
            // from TaskFor, which also carries SystemGameStates.
            kit.TaskFor(go);
            go.transform.parent.gameObject.AddComponent<SystemGameStates>();
            go.transform.parent.gameObject.SetActive(true);
            InputQueue.Move("<Mouse>/position", new Vector2(760, 340));
            panel.GrabWheel(true);
            // The grab is never released, so 1.3 s in, the wheel has moved off its start mid-swap
            // when the panel is closed.
            Frames.Wait(1.3f);
            Assert.NotEqual(new Vector2(-400, 0), broken.anchoredPosition);

            go.SetActive(false);
            go.SetActive(true);
            // After reopening, the broken wheel turns again within 0.1 s instead of staying where
            // the swap left it.
            Frames.Wait(0.1f);
            Assert.NotEqual(Quaternion.identity, broken.rotation);
            kit.NoErrors();
        }
        [Fact]
        public void PullBasketFromWellOpensOnOnePathAndPullingDrawsTheBasketWithThePointerWhileTheWellScrolls()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<PullBasketFromWell_IO>(out var go);
            var states = go.AddComponent<SystemGameStates>();
            var basket = kit.Rect("basket", go.transform);
            basket.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
            basket.gameObject.AddComponent<BoxCollider2D>();
            basket.gameObject.AddComponent<Animator>();
            var background = kit.Rect("well", go.transform);
            // WellPath is public, so paths are built directly: two start points at y 100 and 200,
            // each with one piece inside the well background.
            var paths = new PullBasketFromWell_IO.WellPath[2];
            for (int i = 0; i < paths.Length; i++)
            {
                var start = kit.Rect("start" + i, go.transform);
                start.anchoredPosition = new Vector2(0, 100 * (i + 1));
                paths[i] = new PullBasketFromWell_IO.WellPath { startPoint = start, paths = new[] { kit.Rect("path" + i, background).gameObject } };
            }
            Set(panel, "wellPaths", paths);
            Set(panel, "wellBackground", background);
            Set(panel, "basket", basket);
            Set(panel, "basketHighlight", kit.Rect("highlight", go.transform).gameObject);
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            Set(panel, "gamepadCursor", kit.Cursor());
            // The pointer starts at (500, 300), so the pull below is measured from there.
            InputQueue.Move("<Mouse>/position", new Vector2(500, 300));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            EngineLoop.RunFrame();

            // Opened on one path: the well starts at its start point and only its pieces show.
            var chosen = paths.Single(p => p.paths[0].activeSelf);
            Assert.Equal(chosen.startPoint.anchoredPosition, background.anchoredPosition);
            Assert.Equal(1, states.DoorCodeStep);

            // Pulling, the basket goes down as far as the pointer goes up and the well scrolls up after it.
            panel.Pull(true);
            // Raising the pointer 80 pixels, from 300 to 380, moves the basket to -80 (compared to
            // three decimals) and the well more than 70 above its start.
            InputQueue.Move("<Mouse>/position", new Vector2(500, 380));
            Frames.Wait(0.5f);
            Assert.Equal(-80f, basket.anchoredPosition.y, 3);
            Assert.True(background.anchoredPosition.y > chosen.startPoint.anchoredPosition.y + 70);

            // Let go, the pointer moves nothing.
            panel.Pull(false);
            // After letting go, a further 120-pixel rise still leaves the basket at -80.
            InputQueue.Move("<Mouse>/position", new Vector2(500, 500));
            Frames.Wait(0.2f);
            Assert.Equal(-80f, basket.anchoredPosition.y, 3);
            kit.NoErrors();
        }
    }
}
