/*
 * Builds each task panel from hand-made UI objects, writes its serialized fields by name through
 * Set, and opens it as a task through the panel kit. Each test then drives the panel with its own
 * public calls, pointer and key input and engine frames. Assertions read private state through Get
 * and check the task's completion. Each test owns a PanelKit that its using declaration disposes,
 * and each ends with NoErrors. The two dust carpet tests share one builder and one sweep helper.
 * Where completion is delayed, paired waits bracket it, so a finish that comes too early or too
 * late both fail.
 */
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Prefabs.UI.Task_Panels;
using Prefabs.UI.Task_Panels.Consulting;
using Tests.Prefabs;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using static Tests.TaskPanelWins.WinningMemberTests;
using DraggableItem = Prefabs.UI.Task_Panels.Common.DraggableTaskPanel.DraggableItem;

namespace Tests.TaskPanelWins
{
    /// <summary>The panels their own code left unwinnable, each won by the player's moves through that code.</summary>
    public class WinnablePanelTests
    {
        [Fact]
        public void CalibrateReactorTheSlotsColoursThenTwoFullSlidersOfValidFrequenciesCompleteTheTaskAndCountIt()
        {
            // The kit is disposed when the test method ends.
            using var kit = new PanelKit();
            var player = kit.Keep(Frames.Inactive("player")).AddComponent<PlayerController>();
            player.id = "calibrator";
            player.IsLocal = true;
            // Registered in the static table under its id. The finally block removes the entry so
            // it does not outlast this test.
            PlayerController.PlayerControllers["calibrator"] = player;
            try
            {
                var panel = kit.Panel<CalibrateReactor_IO>(out var go);
                // Eight distinct colours: colour i has red i/8 and green 1 - i/8, so i = 2 gives
                // (0.25, 0.75, 0.5). No two share a red value, so Same can tell them apart.
                var colors = Enumerable.Range(0, 8).Select(i => new Color(i / 8f, 1f - i / 8f, 0.5f)).ToArray();
                // Each slot is a rect with a colour image as child 0 and a digit text as child 1.
                // Slot and the loops below read them by those child indices.
                var slots = Enumerable.Range(0, 3).Select(i =>
                {
                    var slot = kit.Rect("slot " + i, go.transform).gameObject;
                    kit.Image("colour", slot.transform);
                    kit.Text("digit", slot.transform);
                    return slot;
                }).ToArray();
                var colourButtons = Enumerable.Range(0, 8).Select(i =>
                {
                    var button = kit.Add<Button>("colour button " + i, go.transform);
                    button.image = button.gameObject.AddComponent<Image>();
                    return button;
                }).ToArray();
                // Five frequency objects whose texts are the digits 0 to 4. CheckColorButton is
                // later given these objects.
                var digits = Enumerable.Range(0, 5).Select(i =>
                {
                    var digit = kit.Text("frequency " + i, go.transform);
                    digit.text = i.ToString();
                    return digit.gameObject;
                }).ToArray();
                var slider = kit.Add<Slider>("slider", go.transform);
                var calibrator = kit.Rect("calibrator", go.transform).gameObject;
                kit.Add<Animator>("animator", calibrator.transform);
                Set(panel, "numberSlots", slots);
                Set(panel, "colorButtons", colourButtons);
                Set(panel, "colors", colors);
                Set(panel, "puzzleTwoStartNum", kit.Text("start number", go.transform));
                Set(panel, "slider", slider);
                Set(panel, "calibrator", calibrator);
                Set(panel, "bigButton", kit.Add<Button>("big button", go.transform));
                Set(panel, "winBarImage", kit.Image("win bar", go.transform));
                Set(panel, "gamepadTaskHelper", kit.Helper());
                Set(panel, "puzzleMode", true);
                // The panel's object is made a task, and ToggleInteract opens it. Completion is
                // read from round.IsCompleted.
                var round = kit.TaskFor(go);
                round.ToggleInteract();

                // A colour that is not the first open slot's: nothing is filled (the slider, empty, loses nothing).
                Color Slot(int i) => slots[i].transform.GetChild(0).GetComponent<Image>().color;
                // Compares only red, green and blue with tolerance, ignoring alpha, because a
                // slot's image colour is matched against a button's image colour.
                bool Same(Color a, Color b) => Mathf.Approximately(a.r, b.r) && Mathf.Approximately(a.g, b.g) && Mathf.Approximately(a.b, b.b);
                panel.CheckColorButton(colourButtons.First(b => !Same(b.image.color, Slot(0))).gameObject);
                Assert.Equal("9", slots[0].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text);
                // Each open slot's colour fills it (a slot whose new digit is 9 again stays open).
                for (int i = 0; i < 20 && !(bool)Get(panel, "puzzleOneSolved"); i++)
                {
                    // At most 20 presses. Each press picks the first slot whose digit is still 9
                    // and presses the button of exactly its colour, so a slot re-rolled to 9 is
                    // simply pressed again.
                    var open = slots.First(s => s.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text == "9");
                    panel.CheckColorButton(colourButtons.First(b => Same(b.image.color, open.transform.GetChild(0).GetComponent<Image>().color)).gameObject);
                }
                // Fails if 20 presses were not enough to fill all three slots.
                Assert.True((bool)Get(panel, "puzzleOneSolved"));

                // A frequency that takes the sum below zero moves nothing; -10 (digit 0) always fills 0.04, up to the end,
                // where about every other roll of the slots' digits sums to no more than zero and empties it for another fill.
                panel.CheckColorButton(digits[3]);
                Assert.Equal(0f, slider.value);
                // Bounded at 2000 presses of digit 0. The loop ends as soon as puzzleTwoSolved
                // reads true.
                for (int i = 0; i < 2000 && !(bool)Get(panel, "puzzleTwoSolved"); i++) panel.CheckColorButton(digits[0]);
                Assert.True((bool)Get(panel, "puzzleTwoSolved"));
                // Once puzzleTwoSolved is true the slider is back at 0, so the fills below start
                // from empty.
                Assert.Equal(0f, slider.value);
                // 24 fills of 0.04 come to 0.96, which sits inside the 0.95 to 0.97 range that
                // allows for float rounding.
                for (int i = 0; i < 24; i++) panel.CheckColorButton(digits[0]);
                Assert.InRange(slider.value, 0.95f, 0.97f);
                panel.CheckColorButton(digits[0]);
                // The 25th fill brings the slider to exactly 1.
                Assert.Equal(1f, slider.value);
                // Completion comes between 1.8 and 2.2 seconds after the slider is full: not done
                // at 1.8, done 0.4 later.
                Frames.Wait(1.8f);
                Assert.False(round.IsCompleted);
                Frames.Wait(0.4f);
                Assert.True(round.IsCompleted);
                // The completed task is counted on the local player registered above.
                Assert.Equal(1, player.TotalCompletedTasks);
                kit.NoErrors();
            }
            finally { PlayerController.PlayerControllers.Remove("calibrator"); }
        }

        [Fact]
        public void InputMaterialInventoryEachIconScrolledToAndSelectedCountsSelectingTwiceUndoesItAllSelectedWins()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<InputMaterialInventory>(out var go);
            // 15 sprites and, below, 15 colours, 22 canister images and 7 computer images. The
            // seven computer images are the slots that Selected checks.
            Set(panel, "iconSprites", Enumerable.Range(0, 15).Select(_ => Parts.Picture()).ToArray());
            Set(panel, "canisterIcons", Enumerable.Range(0, 22).Select(i => kit.Image("canister " + i, go.transform)).ToArray());
            var computer = Enumerable.Range(0, 7).Select(i => kit.Image("computer " + i, go.transform).gameObject).ToArray();
            Set(panel, "computerIcons", computer);
            Set(panel, "colors", Enumerable.Range(0, 15).Select(i => new Color(i / 15f, 0.5f, 0.5f)).ToArray());
            Set(panel, "sfx", new[] { new AudioClip { name = "a" }, new AudioClip { name = "b" } });
            Set(panel, "selectBtn", kit.Image("select", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            // Lets the opened panel run for 0.2 seconds before the first call.
            Frames.Wait(0.2f);
            // Finds the icon in the private allIcons list whose computer image is the slot's
            // object and reads its isSelected. Single throws when none or several match, so each
            // slot must hold exactly one icon.
            bool Selected(int slot) => ((System.Collections.IList)Get(panel, "allIcons")).Cast<object>()
                .Where(icon => ((Image)Get(icon, "computer")).gameObject == computer[slot]).Select(icon => (bool)Get(icon, "isSelected")).Single();

            // The icon on the computer, selected twice, is selected no more; once more, it is.
            panel.SelectActiveIcon();
            Assert.True(Selected(0));
            panel.SelectActiveIcon();
            Assert.False(Selected(0));
            // The third select leaves slot 0 selected again, so only slots 1 to 6 remain.
            panel.SelectActiveIcon();

            // Scrolled down icon after icon, each selected; the last, on the computer, selected too, wins.
            for (int slot = 1; slot < 7; slot++)
            {
                panel.SelectNewIcon(-1);
                Assert.False(round.IsCompleted);
                panel.SelectActiveIcon();
                Assert.True(Selected(slot));
            }
            // Completes only once all seven slots are selected.
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void AlignSatellitesTheHeldKnobTurnsWithThePointerOneAlignedIsNotEnoughBothAlignedComplete()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<AlignSatellites_IO>(out var go);
            var right = kit.Rect("knob right", go.transform).gameObject;
            // The knobs sit 300 to each side of the origin, so the pointer's circle of radius 100
            // around one knob stays clear of the other.
            right.transform.position = new Vector3(300, 0);
            var left = kit.Rect("knob left", go.transform).gameObject;
            left.transform.position = new Vector3(-300, 0);
            Set(panel, "knobR", right);
            Set(panel, "knobL", left);
            Set(panel, "solutionR", kit.Rect("dish right", go.transform).gameObject);
            Set(panel, "solutionL", kit.Rect("dish left", go.transform).gameObject);
            Set(panel, "lineR", kit.Rect("line right", go.transform).gameObject);
            Set(panel, "lineL", kit.Rect("line left", go.transform).gameObject);
            Set(panel, "rotateSpeedMouse", 1f);
            Set(panel, "gamepadTaskHelper", kit.Helper());
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            // Two frames pass before any knob is grabbed.
            EngineLoop.Run(2);

            // Held, the knob turns by the pointer's turn about it, in steps, to its dish's angle.
            void Align(GameObject knob, string dish)
            {
                // DeltaAngle gives the shortest signed turn in degrees from knob to dish. A knob
                // at 350 and a dish at 10 give 20, not -340.
                float turn = Mathf.DeltaAngle(knob.transform.localEulerAngles.z, ((GameObject)Get(panel, dish)).transform.localEulerAngles.z);
                Vector3 centre = knob.transform.position;
                // Before the grab the pointer starts 100 to the right of the knob's centre, at
                // angle 0, so the turn is counted from there.
                Point(centre.x + 100, centre.y);
                panel.GrabKnob(knob);
                EngineLoop.Run(1);
                // Ten equal steps along a circle of radius 100. With a turn of 20, step 1 puts the
                // pointer at 2 degrees and step 10 at 20.
                for (int step = 1; step <= 10; step++)
                {
                    float angle = turn * step / 10f * Mathf.Deg2Rad;
                    Point(centre.x + 100 * Mathf.Cos(angle), centre.y + 100 * Mathf.Sin(angle));
                }
                panel.ReleaseKnob();
            }

            Align(right, "solutionR");
            // The right knob must end within 0.1 degree of its dish.
            Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(right.transform.localEulerAngles.z, ((GameObject)Get(panel, "solutionR")).transform.localEulerAngles.z)), 0f, 0.1f);
            // 0.7 seconds with one knob aligned is not enough to complete.
            Frames.Wait(0.7f);
            Assert.False(round.IsCompleted);
            Align(left, "solutionL");
            Frames.Wait(0.7f);
            // With both knobs aligned, the task completes within 0.7 seconds.
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void ActivateShuttleADisabledButtonIgnoredItsSliderPushedOnEnablesItTwoButtonsPressedTogetherComplete()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<ActivateShuttle>(out var go);
            // Three sliders and three button images, each button with a light image as its child.
            // buttonSprites holds three sprites.
            var sliders = Enumerable.Range(0, 3).Select(i => kit.Add<Slider>("slider " + i, go.transform)).ToArray();
            var buttons = Enumerable.Range(0, 3).Select(i =>
            {
                var button = kit.Image("button " + i, go.transform).gameObject;
                kit.Image("light", button.transform);
                return button;
            }).ToArray();
            var sprites = Enumerable.Range(0, 3).Select(_ => Parts.Picture()).ToArray();
            Set(panel, "sliderObjs", sliders.Select(s => s.gameObject).ToArray());
            Set(panel, "buttons", buttons);
            Set(panel, "buttonSprites", sprites);
            Set(panel, "gamepadTaskHelper", kit.Helper());
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            EngineLoop.Run(2);

            // Button 2 is off until its slider is pushed to the end.
            panel.PressButton(1);
            // With slider 1 still at 0, the only check is that button 1 does not show sprites[2].
            Assert.NotSame(sprites[2], buttons[1].GetComponent<Image>().sprite);
            // Slider 1 is pushed to its end value. One frame later, button 1 shows sprites[1].
            sliders[1].value = 1f;
            EngineLoop.Run(1);
            Assert.Same(sprites[1], buttons[1].GetComponent<Image>().sprite);

            // One button alone springs back; two pressed together win, and the task completes after the win's sound.
            panel.PressButton(0);
            // After 0.3 seconds alone, button 0 shows sprites[1].
            Frames.Wait(0.3f);
            Assert.Same(sprites[1], buttons[0].GetComponent<Image>().sprite);
            // The two presses come in the same frame, with no engine frame between them.
            panel.PressButton(0);
            panel.PressButton(1);
            // Completion falls between 1 and 2 seconds after the pair: not done at 1, done by 2.
            Frames.Wait(1f);
            Assert.False(round.IsCompleted);
            Frames.Wait(1f);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void PullBasketFromWellAWallKnockStopsThePullPulledToTheTopTheBasketIsOutAndTheTaskDone()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<PullBasketFromWell_IO>(out var go);
            go.AddComponent<SystemGameStates>();
            var basket = kit.Rect("basket", go.transform, 50, 50);
            // Kinematic, so physics forces do not move the basket. Its 50 by 50 box matches the
            // wall's.
            basket.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
            basket.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(50, 50);
            basket.gameObject.AddComponent<Animator>();
            var background = kit.Rect("well", go.transform);
            var start = kit.Rect("start", go.transform);
            // The well path starts at y 300.
            start.anchoredPosition = new Vector2(0, 300);
            var piece = kit.Rect("path", background);
            var wall = kit.Rect("wall", go.transform, 50, 50);
            // The wall starts 400 to the right, off the basket's path.
            wall.anchoredPosition = new Vector2(400, 0);
            wall.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(50, 50);
            Set(panel, "wellPaths", new[] { new PullBasketFromWell_IO.WellPath { startPoint = start, paths = new[] { piece.gameObject } } });
            Set(panel, "wellBackground", background);
            Set(panel, "basket", basket);
            Set(panel, "basketHighlight", kit.Rect("highlight", go.transform).gameObject);
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            Set(panel, "gamepadCursor", kit.Cursor());
            Set(panel, "sfxSoundSource", kit.Add<AudioSource>("sfx", go.transform));
            Set(panel, "collisionAudioClips", new[] { new AudioClip { name = "knock" } });
            // The pointer is placed at (500, 500) before the task opens.
            InputQueue.Move("<Mouse>/position", new Vector2(500, 500));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            EngineLoop.RunFrame();

            // Pulled down the well's side, the basket knocks on the wall: the pull stops there.
            wall.anchoredPosition = new Vector2(0, 150);
            panel.Pull(true);
            // A pointer move of 150 down. The basket must stop at y 150, at the wall, with
            // isPulling cleared.
            InputQueue.Move("<Mouse>/position", new Vector2(500, 350));
            Frames.Wait(0.3f);
            Assert.False((bool)Get(panel, "isPulling"));
            Assert.Equal(150f, basket.anchoredPosition.y, 3);
            // A further move of 150 down after the stop leaves the basket at y 150.
            InputQueue.Move("<Mouse>/position", new Vector2(500, 200));
            Frames.Wait(0.2f);
            Assert.Equal(150f, basket.anchoredPosition.y, 3);
            Assert.False(round.IsCompleted);

            // The wall cleared, a pull of the well's whole depth brings the basket out: its finish plays and the task is done.
            wall.anchoredPosition = new Vector2(400, 0);
            panel.Pull(true);
            // The pointer moves 400 down, from y 200 to -200, with the pull on.
            InputQueue.Move("<Mouse>/position", new Vector2(500, -200));
            Frames.Wait(1f);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void CutWoodTheAxeSwungIntoTheLogChopsOncePerSwingAndTheThirdChopSplitsTheLogAndCompletes()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<CutWood>(out var go);
            var axe = kit.Image("axe", go.transform);
            var trigger = kit.Rect("axe trigger", axe.transform, 20, 20);
            // The axe's DraggableItem is the one OnClick below takes up.
            var item = axe.gameObject.AddComponent<DraggableItem>();
            var log = kit.Image("log", go.transform);
            var stand = kit.Rect("before stand", go.transform, 1, 1);
            // Seven piece bodies, each with a box and a rigidbody, are made children of the log.
            // The reopen check looks for them back under it.
            var pieces = Enumerable.Range(0, 7).Select(i =>
            {
                var body = kit.Rect("piece " + i, log.transform).gameObject;
                body.AddComponent<BoxCollider2D>();
                return body.AddComponent<Rigidbody2D>();
            }).ToArray();
            Set(panel, "axe", axe.gameObject);
            Set(panel, "axeTrigger", trigger);
            Set(panel, "logRect", log.rectTransform);
            Set(panel, "log", log);
            Set(panel, "beforeStand", stand);
            // One 1 by 1 rect serves as both the before and the after stand.
            Set(panel, "afterStand", stand);
            Set(panel, "axePivots", new Vector2[7]);
            // Four log sprites. logSpriteIndex is read to count chops.
            Set(panel, "logSprites", Enumerable.Range(0, 4).Select(_ => Parts.Picture()).ToArray());
            Set(panel, "pieceBodies", pieces);
            Set(panel, "sfx", kit.Add<SfxGroup>("sfx", go.transform));
            Set(panel, "draggableItems", new[] { item });
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            EngineLoop.Run(2);

            // Taken up at the stand (at once on opening), the axe is in the log: one chop, however long it stays.
            Point(0, 0);
            // The pointer is at the origin, where the log lies, when the axe is taken up.
            item.OnClick();
            Frames.Wait(1f);
            Assert.Equal(1, (int)Get(panel, "logSpriteIndex"));

            // Swung out of the log and back in: a chop each swing; the third splits the log and the wood is cut.
            for (int chop = 2; chop <= 3; chop++)
            {
                Point(0, 300);
                Point(0, 0);
                Frames.Wait(0.7f);
                Assert.Equal(chop, (int)Get(panel, "logSpriteIndex"));
            }
            // The third chop hides the log and completes the task.
            Assert.False(log.gameObject.activeSelf);
            Assert.True(round.IsCompleted);

            // Opened again (the next game's task), the log is whole again with its pieces back in it.
            go.SetActive(false);
            go.SetActive(true);
            Assert.True(log.gameObject.activeSelf);
            Assert.Same(log.transform, pieces[0].transform.parent);
            // The piece objects are destroyed before the error check.
            foreach (var body in pieces) Object.DestroyImmediate(body.gameObject);
            kit.NoErrors();
        }

        /// <summary>The carpet panel opened with its broom, dirts at (-300, 300) and (300, 300) and the dust ball at (0, -300), two frames played.</summary>
        private static DustCarpet DustCarpetPanel(PanelKit kit, out Image broom, out GameObject[] dirts, out global::Objects.GameTask round)
        {
            var panel = kit.Panel<DustCarpet>(out var go);
            // The kit's cursor is disabled, moved under a kept GlobalController and set active.
            var controller = kit.Keep(new GameObject("global controller")).AddComponent<GlobalController>();
            var cursor = kit.Cursor();
            cursor.enabled = false;
            cursor.transform.SetParent(controller.transform);
            cursor.gameObject.SetActive(true);
            ((RectTransform)go.transform).sizeDelta = new Vector2(2000, 2000);
            var carpet = kit.Rect("carpet", go.transform, 2000, 2000);
            kit.Rect("spawn point", carpet).gameObject.SetActive(false);
            broom = kit.Image("broom", go.transform);
            // The broom's 40 by 40 head collider is the part that meets the 40 by 40 dirts and
            // dust ball.
            var head = kit.Rect("head", broom.transform, 40, 40).gameObject.AddComponent<BoxCollider2D>();
            head.size = new Vector2(40, 40);
            // Two dirts, at (-300, 300) and (300, 300), each with its own 40 by 40 box.
            dirts = new[] { -300f, 300f }.Select(x =>
            {
                var dirt = kit.Rect("dirt", go.transform, 40, 40);
                dirt.anchoredPosition = new Vector2(x, 300);
                dirt.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(40, 40);
                return dirt.gameObject;
            }).ToArray();
            var ball = kit.Rect("dust ball", go.transform, 40, 40);
            ball.anchoredPosition = new Vector2(0, -300);
            ball.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(40, 40);
            Set(panel, "dirts", dirts);
            Set(panel, "broom", broom.gameObject);
            Set(panel, "broomHead", head);
            Set(panel, "sfx", kit.Add<SfxGroup>("sfx", go.transform));
            Set(panel, "broomSprites", new[] { Parts.Picture(), Parts.Picture() });
            Set(panel, "dustBall", ball.gameObject);
            Set(panel, "poofPrefab", kit.Keep(new GameObject("poof")));
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            round = kit.TaskFor(go);
            round.ToggleInteract();
            EngineLoop.Run(2);
            return panel;
        }

        /// <summary>The carpet's broom taken up where it lies, carried to the place and let go.</summary>
        private static void Sweep(DustCarpet panel, Image broom, float x, float y)
        {
            // The pointer goes to the broom's current position first, so the broom is picked up
            // where the last sweep left it.
            Point(broom.transform.position.x, broom.transform.position.y);
            panel.PickUpBroom(broom.gameObject);
            Point(x, y);
            // The broom is held 0.1 seconds at the place before it is let go.
            Frames.Wait(0.1f);
            panel.ReleaseMouseButton();
        }

        [Fact]
        public void DustCarpetTheBroomLetGoOnADirtSweepsItAndTheDustBallSweptLastLeavesTheCarpetCleanAndTheTaskDone()
        {
            using var kit = new PanelKit();
            var panel = DustCarpetPanel(kit, out var broom, out var dirts, out var round);

            // Carried over the first dirt and let go there, the broom sweeps it away; let go on nothing, it sweeps nothing.
            Sweep(panel, broom, -300, 300);
            Assert.False(dirts[0].activeSelf);
            // (0, 300) lies 300 from each dirt, far beyond the 40-wide head, so dirt 1 stays.
            Sweep(panel, broom, 0, 300);
            Assert.True(dirts[1].activeSelf);
            Sweep(panel, broom, 300, 300);
            Assert.False(dirts[1].activeSelf);
            Assert.False(round.IsCompleted);

            // The dust ball, touched by the broom, goes in a poof: the carpet is clean.
            Sweep(panel, broom, 0, -300);
            // Two frames pass after the ball's sweep before completion is checked.
            EngineLoop.Run(2);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void DustCarpetClosedAfterTheDustBallWentAndOpenedAgainGoesOnWithoutItAndTheLastDirtSweptLeavesTheCarpetClean()
        {
            using var kit = new PanelKit();
            var panel = DustCarpetPanel(kit, out var broom, out var dirts, out var round);

            // The dust ball swept first goes in a poof; the dirts are left.
            Sweep(panel, broom, 0, -300);
            EngineLoop.Run(2);
            // With both dirts left, the task is not done.
            Assert.False(round.IsCompleted);

            // Closed and opened again, the panel plays on with the dust ball gone: the dirts swept, the carpet is clean.
            panel.gameObject.SetActive(false);
            panel.gameObject.SetActive(true);
            // Half a second after reopening, NoErrors is checked before any sweep.
            Frames.Wait(0.5f);
            kit.NoErrors();
            Sweep(panel, broom, -300, 300);
            Sweep(panel, broom, 300, 300);
            EngineLoop.Run(2);
            // Both dirts swept after the reopen complete the task without the ball.
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void ScanForAliensTheViewShortOfThePlanetFindsNothingOnItTheSignalLocksOntoItsGoalAndASecondLaterTheAliensAreFound()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<global::ScanForAliens_IO.ScanForAliens_IO>(out var go);
            // The main frame is 1000 by 600, and the 4000 by 4000 galaxy sits inside it.
            var frame = kit.Rect("main frame", go.transform, 1000, 600);
            var galaxy = kit.Rect("galaxy", frame, 4000, 4000);
            var borders = kit.Rect("borders", frame, 400, 300);
            var waves = kit.Rect("waves", frame, 400, 100);
            // The planet template has no parent and is placed at x -5000, away from the panel.
            var template = kit.Rect("planet template", null, 100, 100).gameObject;
            template.transform.position = new Vector3(-5000, 0);
            var planet = template.AddComponent<global::ScanForAliens_IO.Planet>();
            Set(planet, "visual", kit.Image("globe", template.transform));
            planet.facility = kit.Rect("facility", template.transform).gameObject;
            var config = new global::ScanForAliens_IO.PlanetConfiguration();
            Set(config, "prefab", (RectTransform)template.transform);
            var systemRect = kit.Rect("system", galaxy);
            systemRect.gameObject.SetActive(false);
            var system = systemRect.gameObject.AddComponent<global::ScanForAliens_IO.ScanForAliens_IO_PlanetsSystem>();
            Set(system, "root", kit.Rect("root", systemRect));
            // An empty pool and no orbits, with exactly one standalone planet and zero noise, give
            // one planet per system.
            Set(system, "planetsPool", new global::ScanForAliens_IO.Planet[0]);
            Set(system, "systemOrbits", new global::ScanForAliens_IO.Orbit[0]);
            Set(system, "standaloneAnchors", new[] { kit.Rect("anchor", systemRect) });
            Set(system, "planetsConfig", new[] { config });
            Set(system, "orbitsCount", new MinMaxRangeInt(0, 0));
            Set(system, "planetsCountPerOrbit", new MinMaxRangeInt(0, 0));
            Set(system, "standalonePlanetsCount", new MinMaxRangeInt(1, 1));
            Set(system, "spawnStandaloneNoiseDistance", new MinMaxRange(0, 0));
            Set(panel, "mainFrame", frame);
            // One system and a system count of exactly 1 leave a single planet to find.
            Set(panel, "planetSystemsPool", new[] { system });
            Set(panel, "gauge", new[] { kit.Rect("segment", frame).gameObject });
            Set(panel, "galaxyRoot", galaxy);
            Set(panel, "bordersRectVisual", kit.Image("borders visual", frame));
            Set(panel, "staticBordersRect", borders);
            Set(panel, "reticle", kit.Rect("reticle", frame));
            // galaxyArea is a 200 by 200 box at x 1000, y 0.
            var area = new global::ScanForAliens_IO.Box { x = 1000, y = 0, width = 200, height = 200 };
            Set(panel, "galaxyArea", area);
            Set(panel, "planetSystemsCount", new MinMaxRangeInt(1, 1));
            Set(panel, "spawnNoiseDistance", new MinMaxRange(0, 0));
            var linear = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            // The signal is full within 5% of the galaxy's reach (141), nothing beyond.
            Set(panel, "gaugeProgressByDistance", AnimationCurve.Linear(0f, 0f, 0.05f, 1f));
            Set(panel, "sinWaveProgressByDistance", linear);
            Set(panel, "audioProgressByDistance", linear);
            Set(panel, "fadeAudioCurve", linear);
            Set(panel, "pitchWrongAudioCurve", linear);
            Set(panel, "sinWaveGoal", kit.Rect("goal wave", waves));
            var dynamic = kit.Rect("signal wave", waves);
            Set(panel, "sinWaveDynamic", dynamic);
            Set(panel, "xSinWaveShift", new MinMaxRange(150, 150));
            Set(panel, "sizeSinWaveShift", new MinMaxRange(1, 1));
            // With durationToValidGoal at 1, the final wait of 1.2 seconds leaves a margin.
            Set(panel, "durationToValidGoal", 1f);
            Set(panel, "cameraSpeed", 10f);
            Set(panel, "cameraMaxSpeed", 10f);
            Set(panel, "audioComponentWrong", kit.Add<AudioSource>("wrong", go.transform));
            Set(panel, "audioComponentGoal", kit.Add<AudioSource>("goal", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            // Runs the engine until the galaxy becomes active, within a bound of 300, before the
            // planet is read.
            Assert.True(HostRun.RunUntil(() => galaxy.gameObject.activeSelf, 300));
            var found = (global::ScanForAliens_IO.Planet)Get(panel, "planetToFind");
            // The view is centred on the planet by moving the galaxy by the planet's negated
            // position.
            Vector2 target = -found.anchoredPosition;
            // Bounds the planet's x between 700 and 1100, so target.x is negative and the a key
            // moves toward it.
            Assert.InRange(target.x, -1100f, -700f);

            // Keys (the stick) move the view 10 a frame, and it stops when they are let go.
            void Move(string key, float distance)
            {
                // The frame count is the distance over 10, rounded: a distance of -750 gives 75
                // frames.
                int frames = Mathf.RoundToInt(Mathf.Abs(distance) / 10f);
                InputQueue.Press(key);
                for (int i = 0; i < frames; i++) EngineLoop.RunFrame();
                InputQueue.Release(key);
                // Two frames after release let the view settle.
                EngineLoop.Run(2);
            }
            // Stopped 150 short of the planet, the signal is off its goal: nothing is found, however long.
            Move("<Keyboard>/a", target.x + 150);
            Vector2 stopped = galaxy.anchoredPosition;
            Assert.Equal(Mathf.RoundToInt(-(target.x + 150) / 10f) * -10f, stopped.x, 3);
            // 1.5 seconds, longer than durationToValidGoal, with the view standing still.
            Frames.Wait(1.5f);
            Assert.Equal(stopped, galaxy.anchoredPosition);
            Assert.False(found.IsOnThisGoal(dynamic.anchoredPosition));
            Assert.False(round.IsCompleted);

            // On the planet the signal locks onto its goal; held there a second, the aliens are found.
            Move("<Keyboard>/a", 150);
            // The vertical move uses s or w by the sign of target.y. A target.y of zero runs no
            // frames.
            Move(target.y < 0 ? "<Keyboard>/s" : "<Keyboard>/w", target.y);
            Assert.True(found.IsOnThisGoal(dynamic.anchoredPosition));
            Assert.False(round.IsCompleted);
            // The aliens are found 1.2 seconds after the lock, not at once.
            Frames.Wait(1.2f);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }
    }
}
