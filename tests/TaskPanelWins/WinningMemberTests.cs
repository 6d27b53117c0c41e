using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.TaskPanelWins
{
    /// <summary>The panels one member kept from their win, each won by the player's moves through its own code.</summary>
    public class WinningMemberTests
    {
        /// <summary>The pointer moved to the place, two frames played.</summary>
        internal static void Point(float x, float y)
        {
            InputQueue.Move("<Mouse>/position", new Vector2(x, y));
            EngineLoop.Run(2);
        }

        /// <summary>The idol swap panel open with the cursor shown, the fake idol in the bag at (-600, -200), two frames played.</summary>
        private static SwapIdol SwapIdolPanel(PanelKit kit, out global::Objects.GameTask round)
        {
            var panel = kit.Panel<SwapIdol>(out var go);
            var real = kit.Image("real idol", go.transform);
            var fake = kit.Image("fake idol", go.transform);
            fake.rectTransform.anchoredPosition = new Vector2(-600, -200);
            Set(panel, "realIdol", real);
            Set(panel, "fakeIdol", fake);
            Set(panel, "realIdolSprites", new[] { Parts.Picture() });
            Set(panel, "fakeIdolSprites", new[] { Parts.Picture() });
            Set(panel, "idolGlowImage", kit.Image("glow", go.transform));
            Set(panel, "insideBag", kit.Rect("inside bag", go.transform));
            Set(panel, "infrontOfBag", kit.Rect("in front of bag", go.transform));
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            kit.Cursor().gameObject.SetActive(true);
            round = kit.TaskFor(go);
            round.ToggleInteract();
            EngineLoop.Run(2);
            return panel;
        }

        /// <summary>The tithe panel opened with its coin at (-300, 0) and its plate at (300, 0).</summary>
        private static TitheTask TithePanel(PanelKit kit, out RectTransform coin, out global::Objects.GameTask round)
        {
            var panel = kit.Panel<TitheTask>(out var go);
            coin = kit.Rect("coin", go.transform, 50, 50);
            coin.anchoredPosition = new Vector2(-300, 0);
            var plate = kit.Rect("plate", go.transform, 200, 200);
            plate.anchoredPosition = new Vector2(300, 0);
            Set(panel, "coinRect", coin);
            Set(panel, "targetArea", plate);
            Set(panel, "sfx", kit.Add<SfxGroup>("sfx", go.transform));
            round = kit.TaskFor(go);
            round.ToggleInteract();
            return panel;
        }

        [Fact]
        public void TitheTheCoinLetGoOffThePlateGoesBackCarriedOntoItItIsGivenAndHalfASecondLaterTheTaskIsDone()
        {
            using var kit = new PanelKit();
            var panel = TithePanel(kit, out var coin, out var round);

            // Picked up, the coin follows the pointer; let go short of the plate, it goes back (a second let-go does nothing).
            Point(-300, 0);
            panel.GrabCoin();
            Point(0, 0);
            Assert.Equal(Vector3.zero, coin.position);
            panel.ReleaseCoin();
            panel.ReleaseCoin();
            Point(100, 0);
            Assert.Equal(new Vector2(-300, 0), coin.anchoredPosition);

            // Carried over the plate, the coin is given there; the task is done half a second later, not before.
            panel.GrabCoin();
            Point(340, 40);
            Assert.Equal(new Vector3(340, 40), coin.position);
            Frames.Wait(0.3f);
            Assert.False(round.IsCompleted);
            Frames.Wait(0.4f);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void TitheTheCoinHeldOnThePlateWhileTheDragGoesOnIsStillGivenHalfASecondLater()
        {
            using var kit = new PanelKit();
            var panel = TithePanel(kit, out _, out var round);

            // The drag goes on over the plate: each frame's drag event grabs the coin again.
            Point(340, 40);
            for (int i = 0; i < 60; i++)
            {
                panel.GrabCoin();
                EngineLoop.RunFrame();
            }
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void SweepStairsEachSweepHidesItsDirtForGoodAndDropsTheBroomAMissDropsItTooTheLastDirtSweptWins()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<SweepStairs>(out var go);
            var broom = kit.Rect("broom", go.transform);
            broom.gameObject.AddComponent<SpriteRenderer>();
            var head = broom.gameObject.AddComponent<BoxCollider2D>();
            var dirts = new[] { -200f, 200f }.Select(x =>
            {
                var dirt = kit.Rect("dirt", go.transform);
                dirt.anchoredPosition = new Vector2(x, 200);
                dirt.gameObject.AddComponent<BoxCollider2D>();
                return dirt.gameObject;
            }).ToArray();
            var step = kit.Rect("step", go.transform).gameObject;
            Set(panel, "broom", broom.gameObject);
            Set(panel, "broomHead", head);
            Set(panel, "dirts", dirts);
            Set(panel, "broomSprites", Enumerable.Range(0, 6).Select(_ => Parts.Picture()).ToArray());
            Set(panel, "poofPrefab", kit.Keep(new GameObject("poof")));
            Set(panel, "sfx", kit.Add<SfxGroup>("sfx", go.transform));
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();

            // Picked up, the broom follows the pointer; its head on the first dirt sweeps it away and the broom drops back.
            panel.PickUpBroom(broom.gameObject);
            Point(-200, 200);
            Assert.Equal(new Vector3(-200, 200), broom.position);
            panel.Clean(dirts[0]);
            Assert.False(dirts[0].activeSelf);
            Frames.Wait(0.5f);
            Assert.Equal(Vector2.zero, broom.anchoredPosition);
            Assert.True(head.enabled);

            // The head on a step (no dirt) drops the broom as well; nothing comes back or is won.
            panel.PickUpBroom(broom.gameObject);
            Point(0, 100);
            panel.Clean(step);
            Frames.Wait(0.5f);
            Assert.Equal(Vector2.zero, broom.anchoredPosition);
            Assert.False(dirts[0].activeSelf);
            Assert.False(round.IsCompleted);

            panel.PickUpBroom(broom.gameObject);
            Point(200, 200);
            panel.Clean(dirts[1]);
            Assert.False(dirts[0].activeSelf);
            Assert.False(dirts[1].activeSelf);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void SwapIdolTheRealIdolTakenAndLetGoChangesNothingTheFakeOnePutOnThePlatformSwapsThem()
        {
            using var kit = new PanelKit();
            var door = kit.Keep(new GameObject("main door")).AddComponent<MainDoor>();
            var panel = SwapIdolPanel(kit, out var round);

            // The real idol, on its platform under the hand, is taken as the panel opens; let go, the fake is still in the bag.
            panel.OnGamepadDrop();
            Assert.False(round.IsCompleted);

            // The fake idol picked up, carried onto the platform and let go: the idols are swapped, the door lets the thief out.
            bool picked = false;
            Point(-600, -200);
            panel.OnGamepadPickupValid(ok => picked = ok);
            Frames.Wait(0.1f);
            Assert.True(picked);
            var item = (global::Prefabs.UI.Task_Panels.Common.DraggableTaskPanel.DraggableItem)Get(panel, "idolItem");
            Point(30, 20);
            item.DragItem();
            panel.OnGamepadDrop();
            EngineLoop.Run(2);
            Assert.True(round.IsCompleted);
            Assert.True(door.Escaped);
            kit.NoErrors();
        }

        [Fact]
        public void SwapIdolSwappedAfterSixSecondsOpenLetsTheThiefOutOnce()
        {
            using var kit = new PanelKit();
            var door = kit.Keep(new GameObject("main door")).AddComponent<MainDoor>();
            var animator = door.gameObject.AddComponent<Animator>();
            Set(door, "animator", animator);
            var panel = SwapIdolPanel(kit, out _);
            panel.OnGamepadDrop();
            Frames.Wait(6.5f);

            Point(-600, -200);
            panel.OnGamepadPickupValid(_ => { });
            Frames.Wait(0.1f);
            var item = (global::Prefabs.UI.Task_Panels.Common.DraggableTaskPanel.DraggableItem)Get(panel, "idolItem");
            Point(30, 20);
            item.DragItem();
            panel.OnGamepadDrop();
            EngineLoop.Run(1);
            Assert.True(animator.GetBool("Escaped"));

            // The door took its trigger; the finished swap does not open it again.
            animator.ResetTrigger("Escaped");
            Frames.Wait(0.2f);
            Assert.False(animator.GetBool("Escaped"));
            kit.NoErrors();
        }

        [Fact]
        public void PutUpTentEachPartPickedFliesToItsSlotAndPutsUpOneStageTheLastPartPutUpWins()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<PutUpTent>(out var go);
            var parts = Enumerable.Range(0, 3).Select(i =>
            {
                var part = kit.Rect("part " + i, go.transform);
                part.anchoredPosition = new Vector2(-300 + 300 * i, -300);
                kit.Image("picture", part).sprite = Parts.Picture();
                return part.gameObject;
            }).ToArray();
            var stages = Enumerable.Range(0, 4).Select(i =>
            {
                var slot = kit.Image("stage " + i, go.transform);
                slot.rectTransform.anchoredPosition = new Vector2(0, 100 * i);
                return slot;
            }).ToArray();
            Set(panel, "tentParts", parts);
            Set(panel, "tentStages", stages);
            Set(panel, "holoSprites", Enumerable.Range(0, 4).Select(_ => Parts.Picture()).ToArray());
            Set(panel, "solidSprites", Enumerable.Range(0, 4).Select(_ => Parts.Picture()).ToArray());
            Set(panel, "sfx", kit.Add<SfxGroup>("sfx", go.transform));
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            EngineLoop.Run(2);
            var shuffled = (GameObject[])Get(panel, "tentParts");
            var places = shuffled.Select(p => p.transform.position).ToArray();

            // Nothing picked, nothing moves.
            Frames.Wait(0.5f);
            Assert.Equal(places, shuffled.Select(p => p.transform.position).ToArray());

            // Each part the pointer picks flies to the slot of the stage and puts the tent up one stage, once.
            for (int i = 0; i < 3; i++)
            {
                var handle = shuffled[i].GetComponent<global::Prefabs.UI.Task_Panels.Common.DraggableTaskPanel.TabletDragHandle>();
                handle.OnBeginDrag(null);
                Frames.Wait(2f);
                Assert.Equal(i + 1, (int)Get(panel, "stage"));
                handle.OnEndDrag(null);
                Assert.Equal(i == 2, round.IsCompleted);
            }
            EngineLoop.Run(2);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }
    }
}
