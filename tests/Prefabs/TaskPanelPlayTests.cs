/*
 * Drives each task panel through a whole play, as a player would, and checks that its task
 * completes only on the right moves. Most tests build the panel with a PanelKit and fill its
 * private serialized fields by name through Set from Tests.Fields. They open it with
 * kit.TaskFor(go).ToggleInteract, or, in two tests, by parenting it under a
 * Managers.TaskController. They then call the panel's own handlers or queue mouse and keyboard
 * input through InputQueue, and advance time with EngineLoop.Run or Frames.Wait. Private state is
 * read back with Get, and every test that builds a kit calls kit.NoErrors.
 */
using System.Linq;
using Prefabs.UI.Task_Panels;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.Prefabs
{
    /// <summary>Task panels, each won by the player's moves through its own code.</summary>
    public class TaskPanelPlayTests
    {
        /// <summary>
        /// Each knob is set to a starting angle before GrabKnob, so only the steps taken while it
        /// is held count toward that knob's total. The screen, the task and the round are checked
        /// together at the one winning step, after two losing patterns: the right knob alone, and
        /// the left knob turned a wrong amount.
        /// </summary>
        [Fact]
        public void TuningIntoStationTheRightKnobHalfATurnAndTheLeftAWholeOneTuneTheStationTheRightAloneDoesNot()
        {
            // Declared with using so the kit's Dispose runs when the test ends, even when an
            // assertion throws first.
            using var kit = new PanelKit();
            // Panel<T> returns the panel component and, through out, the GameObject it sits on;
            // every part made below is parented to that object's transform.
            var panel = kit.Panel<TuningIntoStation_IO>(out var go);
            var right = kit.Rect("knob_right", go.transform).gameObject;
            var left = kit.Rect("knob_left", go.transform).gameObject;
            var screen = kit.Rect("screen", go.transform).gameObject;
            // Fields are assigned by their serialized names rather than through properties, so
            // each string must match the panel's field name exactly.
            Set(panel, "knobR", right);
            Set(panel, "knobL", left);
            Set(panel, "solutionR", kit.Rect("dial", go.transform).gameObject);
            Set(panel, "lineR", kit.Rect("line right", go.transform).gameObject);
            Set(panel, "lineL", kit.Rect("line left", go.transform).gameObject);
            Set(panel, "screen", screen);
            Set(panel, "musicAudioSource", go.GetComponent<AudioSource>());
            Set(panel, "gamepadTaskHelper", kit.Helper());
            // All parts are assigned before the round is opened. The Task component read from go
            // is what IsComplete is checked on, while round.IsCompleted is the round's own flag;
            // the tests check both.
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            // Right after opening the screen object is still hidden; it only turns on with the
            // winning knob step below.
            Assert.False(screen.activeSelf);

            // Sets each angle in turn and runs four engine frames after each one, so the panel's
            // per-frame code sees every intermediate angle rather than a single jump to the last.
            void Turn(GameObject knob, params float[] angles)
            {
                foreach (float angle in angles)
                {
                    knob.transform.localEulerAngles = new Vector3(0, 0, angle);
                    EngineLoop.Run(4);
                }
            }

            // The right knob turned by half a turn (100 + 100 - 19 degrees): not tuned while the left is untouched.
            Turn(right, 100);
            // The knob already sits at 100 when it is grabbed, so the turn to 100 is not part of
            // the total; only the three steps that follow add to it, and that total must still be
            // there at the end.
            panel.GrabKnob(right);
            Turn(right, 200, 300, 281);
            Assert.False(task.IsComplete);

            // The left knob a wrong way (its total not a whole turn): still not tuned.
            Turn(left, 100);
            panel.GrabKnob(left);
            Turn(left, 110);
            Assert.False(task.IsComplete);
            // From the grab angle of 100, the steps to 110 and 119 add +10 and +9, so the left
            // total stands at 19 degrees, which is not a whole turn.
            Turn(left, 119);
            Assert.False(task.IsComplete);
            // Releasing ends the held span; with neither total right, letting go on its own must
            // not complete the task.
            panel.ReleaseKnob();
            Assert.False(task.IsComplete);

            // Held again (the right knob's total stays), the left knob's total comes to 0: -1, +10, +9, then -18.
            Turn(left, 50);
            // Right is grabbed first, then left, as in the first hold, and the left grab starts
            // from 50.
            panel.GrabKnob(right);
            panel.GrabKnob(left);
            // From 50 to 32 is the -18 step. Added to the earlier left steps, it brings the left
            // total to zero and tunes the station in this single step, with the screen, task and
            // round all done at once.
            Turn(left, 32);
            Assert.True(screen.activeSelf);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        /// <summary>
        /// Each PillowHit moves the pillow image on by one of the four sprites: sprites[0] shows on
        /// opening, and two hits reach sprites[2]. The win is not immediate: the task completes
        /// between 0.9 and 1.2 seconds after the last sprite shows, and a hit past the last sprite
        /// changes nothing.
        /// </summary>
        [Fact]
        public void FluffPillowsEachHitFluffsThePillowASpriteOnTheLastSpriteWinsAndLaterHitsDoNothing()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<FluffPillows_IO>(out var go);
            var pillow = kit.Image("pillow", go.transform);
            // Four separately named sprites let Assert.Same tell the stages apart; with the first
            // shown on opening, three hits reach the last.
            var sprites = Enumerable.Range(0, 4).Select(i => new Sprite { name = "pillow" + i }).ToArray();
            Set(panel, "pillow", pillow.gameObject);
            Set(panel, "pillowSprites", sprites);
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            // Opening shows the first sprite before any hit.
            Assert.Same(sprites[0], pillow.sprite);

            panel.PillowHit();
            panel.PillowHit();
            Assert.Same(sprites[2], pillow.sprite);
            // Waiting 1.2 seconds after only two hits shows that time alone, without reaching the
            // last sprite, does not complete the task.
            Frames.Wait(1.2f);
            Assert.False(task.IsComplete);

            // The third hit beats the pillow (its last sprite); a hit after it changes nothing.
            panel.PillowHit();
            // The fourth hit lands after the last sprite; the image stays on sprites[3] rather
            // than wrapping round or running past the array.
            panel.PillowHit();
            Assert.Same(sprites[3], pillow.sprite);
            // Still open 0.9 seconds after the last sprite and complete 0.3 seconds later, so the
            // completion delay lies between 0.9 and 1.2 seconds.
            Frames.Wait(0.9f);
            Assert.False(task.IsComplete);
            Frames.Wait(0.3f);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        /// <summary>
        /// Opens the warp panel under a Managers.TaskController instead of a round, so completion
        /// is read from level.IsComplete, and it only comes from SubmitReport after the full
        /// sequence. The solution order is private, so it is read back with Get, and read again
        /// after the wrong press.
        /// </summary>
        [Fact]
        public void InitiateWarpSequenceOpensWithItsPressedLightsOffTheButtonsInTheirOrderWarpAWrongOneShakesAndSubmitCompletes()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<InitiateWarpSequence_IO>(out var go);
            // Six buttons, each with a child image named pressed that starts enabled, and each
            // button inactive, so the test can check that opening turns every pressed light off.
            var buttons = Enumerable.Range(0, 6).Select(i =>
            {
                var button = kit.Image("button" + i, go.transform).gameObject;
                kit.Image("pressed", button.transform).enabled = true;
                button.SetActive(false);
                return button;
            }).ToArray();
            var text = kit.Text("text", go.transform);
            Set(panel, "buttons", buttons);
            Set(panel, "text", text);
            Set(panel, "submitButton", kit.Rect("submit", go.transform).gameObject);
            Set(panel, "buttonText", Enumerable.Range(0, 6).Select(i => kit.Text("label" + i, go.transform)).ToArray());
            // Nine target texts and ten clips are given against six buttons and six labels; the
            // test only reads the final result text.
            Set(panel, "targetTexts", Enumerable.Range(0, 9).Select(i => "label " + i).ToArray());
            Set(panel, "sfx", Enumerable.Range(0, 10).Select(i => new AudioClip { name = "sfx" + i }).ToArray());
            Set(panel, "gamepadTaskHelper", kit.Helper());
            // The level's task holds the panel.
            var level = kit.Keep(new GameObject("level")).AddComponent<global::Managers.TaskController>();
            go.transform.SetParent(level.transform);
            go.SetActive(true);
            // Child 0 of each button is its pressed image, so that image must stay the button's
            // first child for this check to read it.
            Assert.All(buttons, b => Assert.False(b.transform.GetChild(0).GetComponent<Image>().enabled));
            // solutionOrder holds button indices in press order; order[0] is the first right
            // press, so buttons[order[1]] is wrong as a first press.
            var order = (int[])Get(panel, "solutionOrder");

            // A wrong first button shakes the panel and counts nothing; pressed again, it is let go.
            var wrong = buttons[order[1]];
            panel.ButtonPressed(wrong);
            // The wrong press sets the private shake flag and leaves buttonCount at 0.
            Assert.True((bool)Get(panel, "shake"));
            Assert.Equal(0, (int)Get(panel, "buttonCount"));
            // The order is read again after the wrong press, and the rest of the test follows the
            // fresh array.
            order = (int[])Get(panel, "solutionOrder");
            panel.ButtonPressed(wrong);

            // Pressing every index in solution order brings buttonCount to 6, one per button.
            foreach (int i in order) panel.ButtonPressed(buttons[i]);
            Assert.Equal(6, (int)Get(panel, "buttonCount"));
            // Two frames let the panel write its result text before the comparison.
            EngineLoop.Run(2);
            Assert.Equal("Warp Complete.\nSuccessful Warp", text.text);
            // A full right sequence alone leaves the level's task open; only SubmitReport
            // completes it.
            Assert.False(level.IsComplete);
            panel.SubmitReport();
            Assert.True(level.IsComplete);
            // go is turned off at the end, since this panel was opened by activating it.
            go.SetActive(false);
            kit.NoErrors();
        }

        /// <summary>
        /// Spray and StopSpray bracket each spell of spraying, and clearing is judged by the alpha
        /// of the pile images. A short spray leaves a pile partly faded, a second spray carries on
        /// from that alpha instead of starting over, and completion comes at StopSpray once the
        /// piles are clear.
        /// </summary>
        [Fact]
        public void CleanManifoldsAFullThreeSecondSprayClearsThePilesAndTheLetGoCompletesAShortSprayDoesNot()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<CleanManifolds_IO>(out var go);
            string[] names = { "a_UI_Left_Dirt_Pile", "b_UI__Middle_Dirt_Pile", "c_UI_Right_Dirt_Pile" };
            // Pile images in left, middle and right order; piles[1], the middle one, is the pile
            // the short-spray checks read.
            var piles = names.Select(n => kit.Image(n, go.transform)).ToArray();
            var bottle = kit.Image("bottle", go.transform).gameObject;
            bottle.AddComponent<Animator>();
            var handle = kit.Image("handle", go.transform);
            Set(panel, "bottle", bottle);
            Set(panel, "handle", handle.gameObject);
            Set(panel, "dirtPiles", piles.Select(p => p.gameObject).ToArray());
            Set(panel, "spray", kit.Image("spray", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();

            panel.SetActiveTarget(piles[0].gameObject);
            panel.Spray();
            // One second of spraying leaves piles[1] between 0.1 and 0.9 alpha: partly cleared,
            // not yet gone.
            Frames.Wait(1f);
            panel.StopSpray();
            Assert.InRange(piles[1].color.a, 0.1f, 0.9f);
            Assert.False(task.IsComplete);
            // A second spray goes on from where the first stopped.
            float left = piles[1].color.a;
            panel.Spray();
            Frames.Wait(0.5f);
            panel.StopSpray();
            Assert.True(piles[1].color.a < left - 0.1f);

            // Sprayed again (the first pile no longer marked as sprayed) through the full 3 s, every pile is clear.
            panel.Spray();
            // Waiting 3.2 seconds leaves a margin over the full 3 seconds, and every pile's alpha
            // is exactly 0 before StopSpray is called.
            Frames.Wait(3.2f);
            Assert.All(piles, p => Assert.Equal(0f, p.color.a));
            // The task completes at StopSpray, after the piles are clear, and by then the handle
            // is hidden.
            panel.StopSpray();
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            Assert.False(handle.gameObject.activeSelf);
            kit.NoErrors();
        }

        /// <summary>A waste sort panel with its bins and four items (two organic, two to recycle), each at a spot of its own.</summary>
        static WasteSort WastePanel(PanelKit kit, out GameObject go)
        {
            // The panel object is turned off at once, so its components do not run while their
            // fields are still empty; the caller opens it later through a round.
            var panel = kit.Panel<WasteSort>(out var root);
            go = root;
            root.SetActive(false);
            string[] names = { "Apple", "Banana", "Newspaper", "Soda Can" };
            var prefabs = names.Select(n =>
            {
                // Each item is made inactive, given its tag and components, then activated, so its
                // components are all in place before the item runs.
                var item = kit.Keep(Frames.Inactive(n));
                // Items carry the Handler tag and bins carry Organic, Recycle or GarbageDrop.
                // Unity throws when a tag is assigned that is not defined in the project, so these
                // tags must exist.
                item.tag = "Handler";
                item.AddComponent<RectTransform>();
                item.AddComponent<Image>();
                // The prefabs handed to the panel are the WastePointerHandler components, not the
                // GameObjects.
                return item.AddComponent<WastePointerHandler>();
            }).ToArray();
            foreach (var p in prefabs) p.gameObject.SetActive(true);
            // Bin makes a tagged child rect with a BoxCollider2D and returns its transform,
            // because the drop fields take a Transform while the repo fields take a GameObject.
            Transform Bin(string name, string tag)
            {
                var bin = kit.Rect(name, root.transform).gameObject;
                bin.tag = tag;
                bin.AddComponent<BoxCollider2D>();
                return bin.transform;
            }
            Set(panel, "_cs", kit.Add<Canvas>("canvas"));
            Set(panel, "organicRepo", Bin("organic repo", "Organic").gameObject);
            Set(panel, "recyclingRepo", Bin("recycling repo", "Recycle").gameObject);
            Set(panel, "organicDrop", Bin("organic drop", "GarbageDrop"));
            Set(panel, "recyclingDrop", Bin("recycling drop", "GarbageDrop"));
            Set(panel, "organic", kit.Rect("organic bin", root.transform).gameObject);
            Set(panel, "recycling", kit.Rect("recycling bin", root.transform).gameObject);
            Set(panel, "trashPrefabs", prefabs);
            // One spot per item, built in the same order as the item names and prefabs.
            Set(panel, "trashPrefabLocations", names.Select(n => kit.Rect(n + " spot", root.transform).gameObject).ToArray());
            Set(panel, "sfx", Enumerable.Range(0, 12).Select(i => new AudioClip { name = "sfx" + i }).ToArray());
            Set(panel, "gamepadTaskHelper", kit.Helper());
            return panel;
        }

        /// <summary>
        /// HandleDrop takes the bin index: 0 for organic and 1 for recycling, as the pairings below
        /// show, and Drop ends the carry. A miss sends the item back to its start and leaves the
        /// panel running; each hit hides the item, and the fourth hit completes even without a Drop
        /// call.
        /// </summary>
        [Fact]
        public void WasteSortEachItemDroppedInItsBinCountsTheFourthCompletesAWrongBinSendsItBackAndDraggingGoesOnAfterADrop()
        {
            using var kit = new PanelKit();
            var panel = WastePanel(kit, out var go);
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            // Items are found under go's parent, not under go, and keyed by name; four must be
            // present after opening.
            var items = go.transform.parent.GetComponentsInChildren<WastePointerHandler>().ToDictionary(i => i.name, i => i.gameObject);
            Assert.Equal(4, items.Count);

            // The apple into the recycling bin: a miss, the apple goes back.
            items["Apple"].transform.localPosition = new Vector3(50, 50);
            panel.PickUp(items["Apple"]);
            panel.HandleDrop(1);
            panel.Drop();
            // The apple was moved to (50, 50) before the pick-up, so finding it at zero shows that
            // it was sent back, not left where it was dropped.
            Assert.Equal(Vector3.zero, items["Apple"].transform.localPosition);
            Assert.True(items["Apple"].activeSelf);
            // panel.enabled shows that a miss does not stop the panel.
            Assert.True(panel.enabled);

            // Three right drops: the two fruits into bin 0, the newspaper into bin 1.
            foreach (var (name, bin) in new[] { ("Apple", 0), ("Banana", 0), ("Newspaper", 1) })
            {
                panel.PickUp(items[name]);
                // Two frames between PickUp and HandleDrop let the carry run while the item is
                // held.
                EngineLoop.Run(2);
                panel.HandleDrop(bin);
                panel.Drop();
                Assert.False(items[name].activeSelf);
            }
            // With three of the four sorted, the task is still open 0.2 seconds later.
            Frames.Wait(0.2f);
            Assert.False(task.IsComplete);
            panel.PickUp(items["Soda Can"]);
            // The soda can goes to bin 1 with no Drop call, and 0.2 seconds later the task is
            // complete, so the win comes from HandleDrop while the item is still carried.
            panel.HandleDrop(1);
            Frames.Wait(0.2f);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        /// <summary>
        /// Plays the drag through queued mouse input and Unity's event system rather than the
        /// panel's handlers, so it also checks that the apple's pointer handler reaches the panel.
        /// The held scale is 1.2 and the released scale 1.05, and once released the apple no longer
        /// follows the pointer.
        /// </summary>
        [Fact]
        public void WasteSortAnItemPressedWithTheMouseIsDraggedAndLetGoWhenTheButtonIsReleased()
        {
            using var kit = new PanelKit();
            var panel = WastePanel(kit, out var go);
            ((RectTransform)go.transform).sizeDelta = new Vector2(1000, 800);
            // An EventSystem with the Input System UI module turns the queued mouse state into
            // pointer events on the UI.
            var events = kit.Keep(new GameObject("event system"));
            events.AddComponent<UnityEngine.EventSystems.EventSystem>();
            events.AddComponent<UnityEngine.InputSystem.UI.InputSystemUIInputModule>();
            kit.TaskFor(go).ToggleInteract();
            // Canvas and GraphicRaycaster go on go's parent after the round is opened; without a
            // raycaster the pointer could not hit the apple's image.
            go.transform.parent.gameObject.AddComponent<Canvas>();
            go.transform.parent.gameObject.AddComponent<GraphicRaycaster>();
            // Single throws unless exactly one item named Apple is under the parent.
            var apple = go.transform.parent.GetComponentsInChildren<WastePointerHandler>().Single(i => i.name == "Apple").transform;
            // The apple is placed at the same point the pointer is first moved to, so the press
            // lands on it.
            apple.position = new Vector3(300, 300);
            try
            {
                // Pressed, the apple is picked up and follows the pointer.
                InputQueue.Move("<Mouse>/position", new Vector2(300, 300));
                // One frame after the move and another after the press give the input module a
                // frame for each change.
                EngineLoop.RunFrame();
                InputQueue.Press("<Mouse>/leftButton");
                EngineLoop.RunFrame();
                Assert.Equal(new Vector3(1.2f, 1.2f, 1.2f), apple.localScale);
                InputQueue.Move("<Mouse>/position", new Vector2(350, 320));
                EngineLoop.Run(2);
                // The carried position is kept and only checked to have moved, not against a set
                // point; it is compared again after the release.
                var carried = apple.position;
                Assert.NotEqual(new Vector3(300, 300), carried);

                // Released, it is let go where it was carried, and stays as the pointer moves on.
                InputQueue.Release("<Mouse>/leftButton");
                EngineLoop.RunFrame();
                Assert.Equal(new Vector3(1.05f, 1.05f, 1.05f), apple.localScale);
                InputQueue.Move("<Mouse>/position", new Vector2(100, 100));
                EngineLoop.Run(2);
                // Two frames after the pointer moves on to (100, 100), the apple is still exactly
                // where it was carried.
                Assert.Equal(carried, apple.position);
                kit.NoErrors();
            }
            finally
            {
                // The finally block puts the button up and the pointer at zero, so a failed
                // assertion does not leave the mouse held for later tests.
                InputQueue.Release("<Mouse>/leftButton");
                InputQueue.Move("<Mouse>/position", Vector2.zero);
                EngineLoop.RunFrame();
            }
        }

        /// <summary>
        /// Closing and reopening the panel with three items sorted must bring all four back and
        /// reset the count. So after reopening, the first three sorts do not win and only the
        /// fourth does.
        /// </summary>
        [Fact]
        public void WasteSortClosedWithItemsSortedOpensAgainWithAllFourToSortAndOnlyTheFourthOfThemCompletes()
        {
            using var kit = new PanelKit();
            var panel = WastePanel(kit, out var go);
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            // Looks the item up by name on every call, so the same helper works both before and
            // after the reopening.
            void Sort(string name, int bin)
            {
                var item = go.transform.parent.GetComponentsInChildren<WastePointerHandler>().Single(i => i.name == name).gameObject;
                panel.PickUp(item);
                panel.HandleDrop(bin);
                panel.Drop();
                // 0.2 seconds after each drop give the panel time to finish with the item before
                // the next one.
                Frames.Wait(0.2f);
            }

            // Three sorted, then the panel closed and opened again: the trash is back, all four items.
            Sort("Apple", 0);
            Sort("Banana", 0);
            Sort("Newspaper", 1);
            // Two ToggleInteract calls close and then reopen the round; one frame later the item
            // handlers are counted.
            round.ToggleInteract();
            round.ToggleInteract();
            EngineLoop.RunFrame();
            Assert.Equal(4, go.transform.parent.GetComponentsInChildren<WastePointerHandler>().Length);

            // Sorted first after the reopening, the soda can would have been the fourth had the
            // earlier sorts been kept; the task staying open shows they were not.
            Sort("Soda Can", 1);
            Assert.False(task.IsComplete);
            Sort("Apple", 0);
            Sort("Banana", 0);
            Assert.False(task.IsComplete);
            Sort("Newspaper", 1);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        /// <summary>
        /// Nine nodes and nine targets get nine distinct colours, and targets are told apart by the
        /// colour each is dealt. A wrong-colour wire connects nothing and the board is dealt again,
        /// so TargetOf is evaluated afresh at every connection. Even nodes are wired node first and
        /// odd nodes target first, and each right connection hides its node.
        /// </summary>
        [Fact]
        public void CalibrateLasersEachNodeWiredToTheTargetOfItsColourFromEitherEndConnectsAWrongColourReshufflesAndAllNineComplete()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<CalibrateLasers_IO>(out var go);
            // Colour i is (i/10, 1 - i/10, 0.5); for i = 4 that is (0.4, 0.6, 0.5). No two are
            // equal, which the Single in TargetOf needs.
            var colors = Enumerable.Range(0, 9).Select(i => new Color(i / 10f, 1f - i / 10f, 0.5f)).ToArray();
            // Lit gives a part an Image, a ParticleSystem and an AudioSource; every node, target
            // and node symbol is made through it.
            GameObject Lit(string name, Transform parent)
            {
                var part = kit.Image(name, parent).gameObject;
                part.AddComponent<ParticleSystem>();
                part.AddComponent<AudioSource>();
                return part;
            }
            var nodeRow = kit.Rect("nodes", go.transform);
            var targetRow = kit.Rect("targets", go.transform);
            var nodes = Enumerable.Range(0, 9).Select(i => Lit("node" + i, nodeRow)).ToArray();
            var targets = Enumerable.Range(0, 9).Select(i => Lit("target" + i, targetRow)).ToArray();
            var symbols = Enumerable.Range(0, 9).Select(i =>
            {
                var symbol = Lit("symbol" + i, go.transform);
                symbol.AddComponent<BoxCollider2D>();
                return symbol.GetComponent<Image>();
            }).ToArray();
            Set(panel, "colors", colors);
            Set(panel, "nodes", nodes);
            Set(panel, "targets", targets);
            // Only one target symbol image is given, and three symbol and glow sprites; the test
            // never checks symbols.
            Set(panel, "nodesSymbols", symbols);
            Set(panel, "targetsSymbols", new[] { kit.Image("target symbol", go.transform) });
            Set(panel, "symbols", Enumerable.Range(0, 3).Select(i => new Sprite { name = "symbol" + i }).ToArray());
            Set(panel, "glowSprite", Enumerable.Range(0, 3).Select(i => new Sprite { name = "glow" + i }).ToArray());
            Set(panel, "bgSprites", new[] { new Sprite { name = "bg" }, new Sprite { name = "bg done" } });
            Set(panel, "sfx", new[] { new AudioClip { name = "zap" } });
            Set(panel, "wires", Enumerable.Range(0, 9).Select(i => kit.Image("wire" + i, go.transform).gameObject).ToArray());
            Set(panel, "canvas", kit.Add<Canvas>("canvas"));
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform, 1000, 1000));
            Set(panel, "randoText", kit.Text("binary", go.transform));
            Set(panel, "binaryText", "0110\n1001");
            Set(panel, "headerText", kit.Text("header", go.transform));
            Set(panel, "gamepadTaskHelper", kit.Helper());
            var round = kit.TaskFor(go);
            go.transform.parent.gameObject.AddComponent<Image>();
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            // 2.2 seconds let the opening deal finish before any target's colour is read.
            Frames.Wait(2.2f);
            // Each target takes the colour of the place it is dealt to.
            GameObject TargetOf(int i) => targets.Single(t => t.GetComponent<Image>().color == colors[i]);
            // Exactly one target with colour 4 shows that the deal has coloured the targets.
            Assert.NotNull(TargetOf(4));

            // A wire to a target of another colour connects nothing, and the board is dealt again.
            panel.SelectNode(nodes[0]);
            panel.AcquireTarget(TargetOf(1));
            panel.ReleaseNode();
            // After the wrong release every node is still shown: none was connected.
            Assert.All(nodes, n => Assert.True(n.activeSelf));
            // 1.2 seconds pass before the right wires, for the new deal to finish.
            Frames.Wait(1.2f);

            for (int i = 0; i < 9; i++)
            {
                // Even indices are wired from the node to the target and odd ones from the target
                // to the node, so both directions are played.
                if (i % 2 == 0)
                {
                    panel.SelectNode(nodes[i]);
                    panel.AcquireTarget(TargetOf(i));
                    panel.ReleaseNode();
                }
                else
                {
                    // Dragged from the target onto the node.
                    panel.AcquireTarget(TargetOf(i));
                    panel.SelectNode(nodes[i]);
                    panel.ReleaseTarget();
                }
                // Each right wire hides its node at once, with no wait.
                Assert.False(nodes[i].activeSelf);
            }
            // With all nine hidden, the task is complete with no further wait.
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        /// <summary>A reroute panel (1000 by 800, on its own canvas) with its five nodes, wires and targets, and eight symbols.</summary>
        static RerouteConnections_IO ReroutePanel(PanelKit kit, out GameObject go)
        {
            // Wires and each target's marker start inactive; the marker also carries an Animator,
            // and the node and target symbol images are children of their node or target.
            var panel = kit.Panel<RerouteConnections_IO>(out var root);
            go = root;
            ((RectTransform)root.transform).sizeDelta = new Vector2(1000, 800);
            var canvas = root.AddComponent<Canvas>();
            canvas.worldCamera = kit.Keep(new GameObject("camera")).AddComponent<Camera>();
            var nodes = Enumerable.Range(0, 5).Select(i => kit.Add<RawImage>("node" + i, root.transform).gameObject).ToArray();
            var wires = Enumerable.Range(0, 5).Select(i =>
            {
                var wire = kit.Image("wire" + i, root.transform).gameObject;
                wire.SetActive(false);
                return wire;
            }).ToArray();
            var targets = Enumerable.Range(0, 5).Select(i =>
            {
                var target = kit.Rect("target" + i, root.transform).gameObject;
                var marker = kit.Add<RawImage>("marker", target.transform).gameObject;
                marker.AddComponent<Animator>();
                marker.SetActive(false);
                return target;
            }).ToArray();
            // Colour i is (i/5, 1 - i/5, 0.5), five distinct colours, one per node.
            Set(panel, "colors", Enumerable.Range(0, 5).Select(i => new Color(i / 5f, 1f - i / 5f, 0.5f)).ToArray());
            Set(panel, "nodes", nodes);
            Set(panel, "nodesSymbols", Enumerable.Range(0, 5).Select(i => kit.Image("node symbol" + i, nodes[i].transform)).ToArray());
            Set(panel, "targets", targets);
            Set(panel, "targetsSymbols", Enumerable.Range(0, 5).Select(i => kit.Image("target symbol" + i, targets[i].transform)).ToArray());
            Set(panel, "buttonsImage", Enumerable.Range(0, 5).Select(i => kit.Image("button" + i, root.transform)).ToArray());
            // Eight symbol sprites for five nodes, so each opening has to choose five of them.
            Set(panel, "symbols", Enumerable.Range(0, 8).Select(i => new Sprite { name = "symbol" + i }).ToArray());
            Set(panel, "sfx", new[] { new AudioClip { name = "connect" }, new AudioClip { name = "drop" } });
            Set(panel, "mouseAnchor", kit.Rect("mouse anchor", root.transform).gameObject);
            Set(panel, "wires", wires);
            Set(panel, "gamepadTaskHelper", kit.Helper());
            return panel;
        }

        /// <summary>
        /// Checks that ReleaseNode ends the follow: the node is back at local zero with its wire
        /// hidden at once, and two frames after the pointer moves on it is still there.
        /// </summary>
        [Fact]
        public void RerouteConnectionsANodeReleasedWithTheMouseGoesHomeAndNoLongerFollowsThePointer()
        {
            using var kit = new PanelKit();
            var panel = ReroutePanel(kit, out var go);
            var nodes = (GameObject[])Get(panel, "nodes");
            var wires = (GameObject[])Get(panel, "wires");
            kit.TaskFor(go).ToggleInteract();
            try
            {
                // Held, the node follows the pointer.
                InputQueue.Move("<Mouse>/position", new Vector2(700, 500));
                EngineLoop.RunFrame();
                panel.SelectNode(nodes[1]);
                EngineLoop.Run(2);
                Assert.NotEqual(Vector3.zero, nodes[1].transform.localPosition);
                // Holding nodes[1] shows wires[0], the wire this test reads for that node.
                Assert.True(wires[0].activeSelf);

                // Let go with the mouse, it goes home with its wire hidden, and stays there as the pointer moves on.
                panel.ReleaseNode();
                Assert.Equal(Vector3.zero, nodes[1].transform.localPosition);
                Assert.False(wires[0].activeSelf);
                InputQueue.Move("<Mouse>/position", new Vector2(500, 300));
                EngineLoop.Run(2);
                Assert.Equal(Vector3.zero, nodes[1].transform.localPosition);
                Assert.False(wires[0].activeSelf);
                kit.NoErrors();
            }
            finally
            {
                // The finally block returns the pointer to zero for later tests, whether or not
                // the assertions passed.
                InputQueue.Move("<Mouse>/position", Vector2.zero);
                EngineLoop.RunFrame();
            }
        }

        /// <summary>
        /// Opens the panel three times, closing it in between, and after each opening expects the
        /// five node symbols to be five different sprites.
        /// </summary>
        [Fact]
        public void RerouteConnectionsOpenedAgainDealsFiveOfItsSymbolsEachTime()
        {
            using var kit = new PanelKit();
            var panel = ReroutePanel(kit, out var go);
            var round = kit.TaskFor(go);
            var nodeSymbols = (Image[])Get(panel, "nodesSymbols");
            for (int opening = 1; opening <= 3; opening++)
            {
                // Each opening deals five different symbols of the eight, one to each node; then the panel is closed.
                var open = System.Threading.Tasks.Task.Run(round.ToggleInteract);
                Assert.True(open.Wait(System.TimeSpan.FromSeconds(5)), "opening " + opening + " never ends");
                // Distinct over the five node sprites gives 5 only if no symbol was dealt twice.
                Assert.Equal(5, nodeSymbols.Select(symbol => symbol.sprite).Distinct().Count());
                round.ToggleInteract();
            }
            kit.NoErrors();
        }

        /// <summary>
        /// Uses real mouse input: pressed off the poster mask nothing moves, and moved onto the
        /// mask while held the poster is pushed. The task completes one frame after the button is
        /// released.
        /// </summary>
        [Fact]
        public void PlacePosterTheSlidInPosterStaysOpenAndPushedPastItsMarkByTheHeldMouseCompletesTheTask()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<PlacePoster>(out var go);
            var mask = kit.Rect("poster mask", go.transform, 200, 200);
            mask.anchoredPosition = new Vector2(400, 0);
            Set(panel, "rolledPoster", kit.Image("rolled poster", go.transform));
            Set(panel, "poster", kit.Image("poster", go.transform));
            Set(panel, "posterMask", mask);
            Set(panel, "exitTrigger", kit.Rect("exit trigger", go.transform));
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            // One second after opening the panel is still active and the task open, so the
            // poster's own arrival does not win.
            Frames.Wait(1f);
            Assert.True(go.activeSelf);
            Assert.False(task.IsComplete);

            // Held off the mask, the mouse moves nothing; held on it, the poster is pushed to the mask's x.
            InputQueue.Move("<Mouse>/position", new Vector2(900, 100));
            InputQueue.Press("<Mouse>/leftButton");
            // Half a second held off the mask leaves the task open.
            Frames.Wait(0.5f);
            Assert.False(task.IsComplete);
            InputQueue.Move("<Mouse>/position", new Vector2(500, 100));
            Frames.Wait(1f);
            InputQueue.Release("<Mouse>/leftButton");
            // One frame after the release is enough for completion.
            EngineLoop.Run(1);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        /// <summary>
        /// Public fields are set directly and private ones by name. Candy gathers only while the
        /// cone is held: with the cone untouched for 1.5 seconds the first fill stays 0, while
        /// after PickCone some fill appears within 0.7 seconds and the task completes by 1.3.
        /// </summary>
        [Fact]
        public void CottonCandyOnlyTheHeldConeGathersCandyAndAFullConeCompletesTheTask()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<CottonCandy_IO>(out var go);
            var center = kit.Rect("center", go.transform);
            var cone = kit.Image("cone", go.transform);
            cone.gameObject.AddComponent<global::Prefabs.UI.Task_Panels.Common.DraggableTaskPanel.DraggableItem>();
            var tip = kit.Rect("cone tip", cone.transform);
            // The tip is a child of the cone, 100 units above its centre, so it moves with the
            // cone.
            tip.localPosition = new Vector3(0, 100);
            var candy = Enumerable.Range(0, 2).Select(i => kit.Image("candy" + i, go.transform)).ToArray();
            panel.cone = cone.gameObject;
            panel.coneTip = tip;
            panel.center = center;
            panel.spritesParent = kit.Rect("sprites", go.transform);
            panel.coneAnimator = kit.Rect("cone animator", go.transform).gameObject.AddComponent<Animator>();
            // A progress multiplier of 100 and a dipping delay of 0.2 seconds make the fill fast
            // enough for the short waits below.
            panel.addProgressMultiplier = 100f;
            panel.dippingInitialDelay = 0.2f;
            Set(panel, "cottonCandySprites", candy);
            Set(panel, "backgroundCottonCandySprites", new[] { kit.Image("bg0", go.transform), kit.Image("bg1", go.transform) });
            // A single colour entry, magenta, with an empty sprite; the test reads only the fill
            // amounts.
            Set(panel, "cottonCandyColors", new[] { new CottonCandy_IO.CottonCandyColor { color = Color.magenta, sprite = new Sprite() } });
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();

            // 1.5 seconds with the cone not picked up: candy[0].fillAmount stays 0 and the task
            // open.
            Frames.Wait(1.5f);
            Assert.Equal(0f, candy[0].fillAmount);
            Assert.False(task.IsComplete);

            panel.PickCone();
            Frames.Wait(0.7f);
            // 0.7 seconds after the pick-up the fill is at least 0.1 while the task is open; 0.6
            // seconds later it is complete.
            Assert.InRange(candy[0].fillAmount, 0.1f, 1f);
            Assert.False(task.IsComplete);
            Frames.Wait(0.6f);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        /// <summary>A sliding-door panel's parts (canvas, frame, guide at x 300, door, texts, LEDs) set on the panel.</summary>
        static GameObject Door(PanelKit kit, Component panel, GameObject go)
        {
            // The two door panels share these parts. The guide at x 300 is where the door locks
            // shut, and padding 10 is how near a let-go door must be to be set on the guide: 295
            // and 305 both become 300, while 150 stays 150.
            Set(panel, "canvas", kit.Add<Canvas>("canvas"));
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform, 1000, 1000));
            var guide = kit.Rect("door guide", go.transform);
            guide.anchoredPosition = new Vector2(300, 0);
            Set(panel, "doorGuide", guide);
            Set(panel, "padding", 10f);
            Set(panel, "text", kit.Text("text", go.transform));
            Set(panel, "lockedLED", kit.Image("locked", go.transform).gameObject);
            Set(panel, "unlockedLED", kit.Image("unlocked", go.transform).gameObject);
            Set(panel, "ledSprites", new[] { new Sprite { name = "off" }, new Sprite { name = "on" } });
            Set(panel, "sfx", Enumerable.Range(0, 3).Select(i => new AudioClip { name = "sfx" + i }).ToArray());
            var door = kit.Image("door", go.transform).gameObject;
            Set(panel, "door", door);
            return door;
        }

        /// <summary>The door dragged by the held mouse to x, and let go.</summary>
        static void Slide(GameObject door, float x, System.Action<GameObject> grab, System.Action release)
        {
            // The grab comes before the pointer move, and three frames let the held door follow
            // the pointer before release is called.
            grab(door);
            InputQueue.Move("<Mouse>/position", new Vector2(x, 0));
            EngineLoop.Run(3);
            release();
        }

        /// <summary>
        /// Genome sequencing is set to 2 seconds. A door let go short of the guide stays put and
        /// the start button only asks for it to be closed; let go near the guide, the door is set
        /// on 300, the sequence runs with the door locked, and the task completes between 1 and 2.2
        /// seconds after StartSequence.
        /// </summary>
        [Fact]
        public void GenomeSequencerTheDoorSlidShutOnTheGuideLetsTheSequencingRunAndItsEndCompletesAnOpenDoorStartsNothing()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<GenomeSequencer_IO>(out var go);
            var door = Door(kit, panel, go);
            Set(panel, "genomeText", kit.Text("genome", go.transform));
            // OverrideTime makes the sequencing last 2 seconds; the waits of 1 and then 1.2
            // seconds after the start fall on either side of that.
            panel.OverrideTime(2f, "test");
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();

            // Let go short of the guide, the door stays open, and the start button asks for it.
            Slide(door, 150, panel.SlideDoor, panel.ReleaseDoor);
            // 150 is far beyond the 10 units of padding from the guide, so the door stays at 150,
            // within one decimal.
            Assert.Equal(150f, door.GetComponent<RectTransform>().anchoredPosition.x, 1);
            panel.StartSequence();
            EngineLoop.Run(2);
            Assert.Equal("Close the door", ((TextMeshProUGUI)Get(panel, "text")).text);

            // 295 is within 10 of the guide at 300, so the door is set exactly on 300.
            Slide(door, 295, panel.SlideDoor, panel.ReleaseDoor);
            Assert.Equal(300f, door.GetComponent<RectTransform>().anchoredPosition.x);
            EngineLoop.Run(2);
            panel.StartSequence();
            Frames.Wait(1f);
            Assert.StartsWith("Sequencing", ((TextMeshProUGUI)Get(panel, "text")).text);
            // Locked, the door does not move.
            Slide(door, 0, panel.SlideDoor, panel.ReleaseDoor);
            Assert.Equal(300f, door.GetComponent<RectTransform>().anchoredPosition.x);
            // One second into the 2 second run the task is open; 1.2 seconds later, past the 2, it
            // is complete.
            Assert.False(task.IsComplete);
            Frames.Wait(1.2f);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        /// <summary>
        /// With the door open, HandleDoor only asks for the door to be closed. Slid to 305, the
        /// door is set on 300, and HandleDoor starts the incubation: the door stays shut for at
        /// least 4.5 seconds, and by 5.7 seconds it has opened to 0 and the task is complete.
        /// </summary>
        [Fact]
        public void IncubateEggTheDoorShutOnTheEggAndTheButtonIncubateItHatchedTheDoorOpensAndTheTaskCompletes()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<IncubateEgg_IO>(out var go);
            var door = Door(kit, panel, go);
            Set(panel, "egg", kit.Image("egg", go.transform).gameObject);
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();

            // The button with the door open does nothing.
            panel.HandleDoor();
            Frames.Wait(0.5f);
            Assert.Equal("Close the door", ((TextMeshProUGUI)Get(panel, "text")).text);

            // This panel's ReleaseDoor takes the door, so the release is wrapped in a lambda for
            // Slide.
            Slide(door, 305, panel.SlideDoor, () => panel.ReleaseDoor(door));
            panel.HandleDoor();
            Frames.Wait(4.5f);
            Assert.False(task.IsComplete);
            Assert.Equal(300f, door.GetComponent<RectTransform>().anchoredPosition.x);
            // 4.5 + 1.2 = 5.7 seconds after HandleDoor, the door has opened to x 0.
            Frames.Wait(1.2f);
            Assert.Equal(0f, door.GetComponent<RectTransform>().anchoredPosition.x);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        /// <summary>
        /// The pot is driven through its EventTrigger's pointer calls together with
        /// ChangPotGrabbedState. It tilts to 60 degrees only over the plant and is back at local
        /// zero once let go. One second of pouring followed by 1.5 idle seconds does not win, while
        /// a single hold of 2.2 seconds over the plant does.
        /// </summary>
        [Fact]
        public void PourWaterThePotHeldOverThePlantPoursAndTwoSecondsOfPouringCompleteLetGoEarlierItGoesBack()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<PourWater>(out var go);
            ((RectTransform)go.transform).sizeDelta = new Vector2(1000, 1000);
            var pot = kit.Image("pot", go.transform);
            var spout = kit.Rect("spout", pot.transform, 10, 10);
            var plant = kit.Rect("plant", go.transform);
            plant.anchoredPosition = new Vector2(400, 0);
            var sfx = kit.Rect("sfx", go.transform).gameObject.AddComponent<SfxGroup>();
            Set(panel, "potImage", pot);
            Set(panel, "pot", pot.gameObject);
            Set(panel, "potTrigger", spout);
            Set(panel, "pourTrigger", plant);
            Set(panel, "sfx", sfx);
            Set(panel, "pouringPotRotation", 60f);
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform, 1000, 1000));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            // The EventTrigger is read from the pot after opening, and its handlers are called
            // directly with null event data.
            var press = pot.GetComponent<UnityEngine.EventSystems.EventTrigger>();

            // Grab starts every hold from pointer zero, presses, moves to the given point and
            // sends one drag, so each hold begins the same way.
            void Grab(Vector2 to)
            {
                InputQueue.Move("<Mouse>/position", Vector2.zero);
                EngineLoop.Run(1);
                // OnPointerDown and OnDrag receive null data here, so the pot's handlers must work
                // without the event data.
                press.OnPointerDown(null);
                panel.ChangPotGrabbedState(true);
                InputQueue.Move("<Mouse>/position", to);
                EngineLoop.Run(1);
                press.OnDrag(null);
            }

            // Held away from the plant, the pot pours nothing; let go over it after a second, it goes back unfinished.
            Grab(new Vector2(-300, 0));
            Frames.Wait(1f);
            // Held away at x -300 for a second, the pot keeps z rotation 0, within one decimal.
            Assert.Equal(0f, pot.transform.localEulerAngles.z, 1);
            void LetGo()
            {
                press.OnPointerUp(null);
                panel.ChangPotGrabbedState(false);
            }
            LetGo();
            Grab(new Vector2(400, 0));
            Frames.Wait(1f);
            // Over the plant the pot tilts to pouringPotRotation, 60 degrees.
            Assert.Equal(60f, pot.transform.localEulerAngles.z, 1);
            LetGo();
            // Let go, the pot is straight back at local zero.
            Assert.Equal(Vector3.zero, pot.transform.localPosition);
            Frames.Wait(1.5f);
            // 1.5 idle seconds after one second of pouring, the task is still open.
            Assert.False(task.IsComplete);

            Grab(new Vector2(400, 0));
            Frames.Wait(2.2f);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        /// <summary>
        /// One stain's alpha falls by a third for each wipe that counts. A wipe before PickUpCloth
        /// counts nothing, and neither does a second call made at once, here passed the visual.
        /// Wipes 0.25 seconds apart all count, and with both stains gone the task completes.
        /// </summary>
        [Fact]
        public void CleanCryingStatueThreeWipesOfTheHeldClothTakeAStainOffTooSoonOrWithoutTheClothNothingAndBothGoneComplete()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<CleanCryingStatue>(out var go);
            var cloth = kit.Image("cloth", go.transform);
            var stains = Enumerable.Range(0, 2).Select(i =>
            {
                // WipeableElement is made with new and its private trigger and visual are set by
                // name; Trigger and Visual read them back.
                var stain = new CleanCryingStatue.WipeableElement();
                Set(stain, "trigger", kit.Image("tear trigger" + i, go.transform));
                Set(stain, "visual", kit.Image("tear" + i, go.transform));
                return stain;
            }).ToArray();
            Set(panel, "cloth", cloth.gameObject);
            Set(panel, "stains", stains);
            Set(panel, "audoClipWipes", new[] { new AudioClip { name = "wipe" } });
            // delayToWipeAgain is 0.2, and the wipes in the loop below come 0.25 seconds apart,
            // just over it.
            Set(panel, "delayToWipeAgain", 0.2f);
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();

            panel.Wipe(stains[0].Trigger);
            // Before the cloth is picked up, a wipe leaves the stain at full alpha, 1.
            Assert.Equal(1f, stains[0].Visual.color.a);
            panel.PickUpCloth();
            panel.Wipe(stains[0].Trigger);
            panel.Wipe(stains[0].Visual);
            // One counted wipe takes alpha from 1 to 2/3; the call right after it, on the visual,
            // adds nothing.
            Assert.Equal(2f / 3f, stains[0].Visual.color.a, 3);
            // Stain 0 gets three wipes after its first and stain 1 gets three; three counted wipes
            // clear a stain, 1 - 3 x 1/3 = 0.
            foreach (var stain in stains)
                for (int i = 0; i < 3; i++)
                {
                    Frames.Wait(0.25f);
                    panel.Wipe(stain.Trigger);
                }
            // The second stain's visual is hidden once it is cleared.
            Assert.False(stains[1].Visual.gameObject.activeSelf);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        /// <summary>
        /// The held screwdriver turns a screw while its head is over it, and the screw Animator's
        /// normalized time shows how far: half a second gives about 0.5. Moved off, the screw stays
        /// in with the same time, and 1.1 seconds on each screw bring both out.
        /// </summary>
        [Fact]
        public void RepairShuttleBlastDeflectorTheHeldDriverOnEachScrewTurnsItOutOffTheScrewItStopsAndAllOutComplete()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<RepairShuttleBlastDeflector>(out var go);
            ((RectTransform)go.transform).sizeDelta = new Vector2(1000, 1000);
            var driver = kit.Image("screwdriver", go.transform);
            // The head is a 10 by 10 child of the driver with a BoxCollider2D, handed to the panel
            // as driverHeadCollider.
            var head = kit.Rect("driver head", driver.transform, 10, 10).gameObject.AddComponent<BoxCollider2D>();
            // Two 40 by 40 screws at x -200 and 200, y 100, each with an Animator.
            var screws = new[] { -200f, 200f }.Select(x =>
            {
                var screw = kit.Rect("screw", go.transform, 40, 40);
                screw.anchoredPosition = new Vector2(x, 100);
                screw.gameObject.AddComponent<Animator>();
                return screw.gameObject;
            }).ToArray();
            Set(panel, "screwdriverObj", driver.gameObject);
            Set(panel, "screws", screws);
            Set(panel, "driverHeadCollider", head);
            Set(panel, "screwSource", go.GetComponent<AudioSource>());
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform, 1000, 1000));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();

            // The pointer is at zero before PickUpScrewdriver, so the driver is picked up from
            // there.
            InputQueue.Move("<Mouse>/position", Vector2.zero);
            EngineLoop.Run(1);
            panel.PickUpScrewdriver();
            // Half a turn on the first screw, then off it: the screw stays in.
            InputQueue.Move("<Mouse>/position", new Vector2(-200, 100));
            Frames.Wait(0.5f);
            // normalizedTime of the current state on layer 0 is how far the first screw has
            // turned.
            float Turned() => screws[0].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime;
            Assert.InRange(Turned(), 0.4f, 0.6f);
            InputQueue.Move("<Mouse>/position", new Vector2(0, 100));
            Frames.Wait(1f);
            Assert.True(screws[0].activeSelf);
            // One second off the screw leaves its time between 0.4 and 0.6 still: the turning
            // pauses rather than running on or starting over.
            Assert.InRange(Turned(), 0.4f, 0.6f);

            foreach (var x in new[] { -200f, 200f })
            {
                InputQueue.Move("<Mouse>/position", new Vector2(x, 100));
                // 1.1 seconds on each screw: the first resumes from about half way, the second
                // starts from zero, and both come out.
                Frames.Wait(1.1f);
            }
            Assert.All(screws, s => Assert.False(s.activeSelf));
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        /// <summary>
        /// Shaker is a non-public nested type of MixDrink_IO, so it is made by reflection. The test
        /// checks that the empty shaker can't be taken, that an ingredient let go off the shaker
        /// goes back, and that both ingredients close it. Enough shaking then shows the fluid, and
        /// the glass filling to 170 completes.
        /// </summary>
        [Fact]
        public void MixDrinkTheIngredientsInTheShakerAShakenShakerTippedOverTheGlassFillsItAndTheFullGlassCompletes()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<global::Prefabs.UI.Task_Panels.Carnival.MixDrink_IO>(out var go);
            ((RectTransform)go.transform).sizeDelta = new Vector2(2000, 2000);
            var counter = kit.Rect("counter", go.transform);
            var mint = kit.Image("mint", counter);
            mint.rectTransform.anchoredPosition = new Vector2(-300, -200);
            var ice = kit.Image("ice", counter);
            ice.rectTransform.anchoredPosition = new Vector2(-400, -200);
            var bottle = kit.Image("shaker", go.transform);
            var fluid = kit.Image("shaker fluid", bottle.transform);
            // GetNestedType with NonPublic finds the private Shaker; GetField without flags finds
            // only public fields, so each of these names must be a public field of Shaker.
            var shakerType = typeof(global::Prefabs.UI.Task_Panels.Carnival.MixDrink_IO).GetNestedType("Shaker", System.Reflection.BindingFlags.NonPublic);
            var shaker = System.Activator.CreateInstance(shakerType);
            shakerType.GetField("bottleImage").SetValue(shaker, bottle);
            shakerType.GetField("fluidImage").SetValue(shaker, fluid);
            shakerType.GetField("fluidAnchor").SetValue(shaker, kit.Rect("fluid anchor", bottle.transform));
            shakerType.GetField("openShaker").SetValue(shaker, new Sprite { name = "open" });
            shakerType.GetField("closedShaker").SetValue(shaker, new Sprite { name = "closed" });
            // The reflected instance is handed to the panel as its shaker field.
            Set(panel, "shaker", shaker);
            Set(panel, "mint", mint);
            Set(panel, "iceCube", ice);
            Set(panel, "ingredientsParent", counter.transform);
            Set(panel, "behindShakerIngredientsParent", kit.Rect("in the shaker", bottle.transform).transform);
            var glass = kit.Rect("glass", go.transform, 200, 200);
            glass.anchoredPosition = new Vector2(500, 0);
            Set(panel, "glassTrigger", glass);
            Set(panel, "depositTrigger", kit.Image("shaker mouth", bottle.transform));
            var cup = kit.Image("cup fluid", go.transform);
            Set(panel, "cupFluid", cup);
            Set(panel, "loopingSource", go.GetComponent<AudioSource>());
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform, 2000, 2000));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            // Opening shows the open shaker sprite.
            Assert.Equal("open", bottle.sprite.name);

            void Move(float x, float y)
            {
                InputQueue.Move("<Mouse>/position", new Vector2(x, y));
                EngineLoop.Run(1);
            }

            // The shaker can't be taken up empty; the mint let go off the shaker goes back to the counter.
            panel.PickUpShaker();
            panel.PickUpIngredient(mint);
            Move(-600, 300);
            panel.ReleaseIngredient();
            // Let go at (-600, 300), away from the shaker, the mint is back at its counter place
            // (-300, -200).
            Assert.Equal(new Vector2(-300, -200), mint.rectTransform.anchoredPosition);
            foreach (var ingredient in new[] { mint, ice })
            {
                panel.PickUpIngredient(ingredient);
                // Each ingredient is let go at (0, 0), where the shaker is; after both, the shaker
                // sprite is closed.
                Move(0, 0);
                panel.ReleaseIngredient();
            }
            Assert.Equal("closed", bottle.sprite.name);

            // Shaken back and forth (4300 units of moves), the drink is mixed; tipped over the glass it pours.
            Move(0, 0);
            panel.PickUpShaker();
            // Eight alternating moves between x 400 and 0, one frame each: 8 x 400 = 3200 units,
            // short of the 4300, so the fluid stays hidden.
            for (int i = 0; i < 8; i++) Move(i % 2 == 0 ? 400 : 0, 0);
            Assert.False(fluid.gameObject.activeSelf);
            // Eight more bring the total to 6400 units, past 4300, and the fluid shows.
            for (int i = 0; i < 8; i++) Move(i % 2 == 0 ? 400 : 0, 0);
            Assert.True(fluid.gameObject.activeSelf);
            // x 500 is the glass's x; tipped there, the shaker pours.
            Move(500, 0);
            Frames.Wait(2f);
            // Two seconds of pouring give a cup height between 20 and 169; two more reach the full
            // 170, and the task completes.
            Assert.InRange(cup.rectTransform.sizeDelta.y, 20f, 169f);
            Assert.False(task.IsComplete);
            Frames.Wait(2f);
            Assert.Equal(170f, cup.rectTransform.sizeDelta.y);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        /// <summary>
        /// Makes an instance of owner's non-public nested type by name and sets each given field by
        /// name. GetField finds only public fields and returns null for an unknown name, so a
        /// misspelt key ends in an exception at SetValue.
        /// </summary>
        static object Part(System.Type owner, string type, System.Collections.Generic.Dictionary<string, object> fields)
        {
            var kind = owner.GetNestedType(type, System.Reflection.BindingFlags.NonPublic);
            var part = System.Activator.CreateInstance(kind);
            foreach (var field in fields) kind.GetField(field.Key).SetValue(part, field.Value);
            return part;
        }

        /// <summary>
        /// The cup's three pour triggers all sit at x 500, while the blender, beaker, spoon and
        /// bowl start at 0, -300, -600 and (0, -500). The drink is made in order: coconut from the
        /// blender, milk foam from the beaker, then chocolate scooped from the bowl with the spoon.
        /// Each source pours only over the cup and only while it is held.
        /// </summary>
        [Fact]
        public void NordaVoMakeDrinkCoconutPouredFromTheBlenderMilkFoamFromTheBeakerAndAScoopOfChocolateMakeTheDrink()
        {
            using var kit = new PanelKit();
            var type = typeof(NordaVoMakeDrink_IO);
            var panel = kit.Panel<NordaVoMakeDrink_IO>(out var go);
            ((RectTransform)go.transform).sizeDelta = new Vector2(2000, 2000);
            // At makes a 100 by 100 rect at the given point under go.
            RectTransform At(string name, float x, float y) { var r = kit.Rect(name, go.transform, 100, 100); r.anchoredPosition = new Vector2(x, y); return r; }
            var blender = kit.Image("blender", go.transform);
            var beaker = kit.Image("beaker", go.transform);
            beaker.rectTransform.anchoredPosition = new Vector2(-300, 0);
            var spoon = kit.Image("spoon", go.transform);
            spoon.rectTransform.anchoredPosition = new Vector2(-600, 0);
            var scoop = kit.Image("scoop", spoon.transform);
            var coconut = kit.Image("coconut", go.transform);
            var foam = kit.Image("foam", go.transform);
            var topping = kit.Image("topping", go.transform);
            var bowl = kit.Image("bowl", go.transform);
            bowl.rectTransform.anchoredPosition = new Vector2(0, -500);
            // The blender's parent and container are both the blender image.
            Set(panel, "blender", Part(type, "Blender", new() { ["parent"] = blender, ["container"] = blender, ["filling"] = kit.Image("filling", blender.transform), ["fluidPourAnchor"] = kit.Rect("spout", blender.transform) }));
            Set(panel, "beaker", Part(type, "Beaker", new() { ["container"] = beaker, ["fluidPourAnchor"] = kit.Rect("lip", beaker.transform) }));
            Set(panel, "spoon", Part(type, "Spoon", new() { ["image"] = spoon, ["scoopItem"] = scoop, ["chocolatePouringStages"] = new[] { new Sprite(), new Sprite() } }));
            Set(panel, "cup", Part(type, "Cup", new()
            {
                ["coconutFill"] = coconut, ["milkFoamFill"] = foam, ["chocolateTopping"] = topping,
                ["pourTriggerBlender"] = At("blender trigger", 500, 0), ["pourTriggerBeaker"] = At("beaker trigger", 500, 0), ["pourTriggerSpoon"] = At("spoon trigger", 500, 0),
                ["chocolateToppingStages"] = new[] { new Sprite { name = "a" }, new Sprite { name = "b" } }
            }));
            Set(panel, "chocolateBowl", bowl);
            Set(panel, "fluidPour", kit.Image("stream", go.transform));
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform, 2000, 2000));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();

            void Move(float x, float y)
            {
                InputQueue.Move("<Mouse>/position", new Vector2(x, y));
                EngineLoop.Run(1);
            }

            // The beaker can't be taken up before the coconut is in; the blender tipped away from the cup pours nothing.
            Move(-300, 0);
            panel.MilkFoam_PickupBeaker();
            Move(500, 0);
            Assert.Equal(new Vector2(-300, 0), beaker.rectTransform.anchoredPosition);
            Move(0, 0);
            panel.Cocount_PickupBlender();
            // (0, 400) is away from the triggers at x 500, and a second there pours nothing.
            Move(0, 400);
            Frames.Wait(1f);
            Assert.Equal(0f, coconut.rectTransform.sizeDelta.y);
            Move(500, 0);
            // 1.5 seconds over the cup, then the release: the coconut height is between 1 and 170,
            // and the blender is back at zero. Half a second later the height is unchanged, so the
            // pour stops with the release.
            Frames.Wait(1.5f);
            panel.Cocount_ReleaseBlender();
            float poured = coconut.rectTransform.sizeDelta.y;
            Assert.InRange(poured, 1f, 170f);
            Assert.Equal(Vector2.zero, blender.rectTransform.anchoredPosition);
            Frames.Wait(0.5f);
            Assert.Equal(poured, coconut.rectTransform.sizeDelta.y);

            Move(0, 0);
            panel.Cocount_PickupBlender();
            Move(500, 0);
            // Eight more seconds over the cup fill the coconut to 179.6, within one decimal.
            Frames.Wait(8f);
            Assert.Equal(179.6f, coconut.rectTransform.sizeDelta.y, 1);

            Move(-300, 0);
            // With the coconut in, the beaker can be taken, and three seconds over the cup give a
            // foam height of 22.
            panel.MilkFoam_PickupBeaker();
            Move(500, 0);
            Frames.Wait(3f);
            Assert.Equal(22f, foam.rectTransform.sizeDelta.y, 1);

            // Over the cup, the empty spoon pours nothing; scooped in the bowl, it tops the drink.
            Move(-600, 0);
            panel.ChocolateTopping_PickupSpoon();
            Move(500, 0);
            Frames.Wait(0.5f);
            Assert.False(topping.gameObject.activeSelf);
            Move(0, -500);
            // Over the bowl the spoon's scoop item shows.
            Assert.True(scoop.gameObject.activeSelf);
            Move(500, 0);
            // 0.2 seconds over the cup show the topping without completing; 0.4 more reach the
            // last topping stage, b, and the task completes.
            Frames.Wait(0.2f);
            Assert.True(topping.gameObject.activeSelf);
            Assert.False(task.IsComplete);
            Frames.Wait(0.4f);
            Assert.Equal("b", topping.sprite.name);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        /// <summary>
        /// Fields not set here are filled by Parts.Fill, and a rope object with
        /// OR_GravityRopesAndCablesController is added. Without input the reel fails within 17
        /// seconds and the fish is never shown; with space held the catch comes in, and the test
        /// waits in one-second steps for at most 120 seconds, expecting more than 10.
        /// </summary>
        [Fact]
        public void FishingReeledInWithTheSliderKeptInTheZoneTheCatchIsPulledUpAndShownAndTheTaskCompletesReeledOutsideItFails()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<global::Prefabs.UI.Task_Panels.Common.FishingTaskV2_IO>(out var go);
            Parts.Fill(panel);
            Set(panel, "fishSprites", new[] { Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero) });
            // No item pivots: an empty array, not null.
            Set(panel, "itemPivots", new Vector2[0]);
            kit.Rect("rope", go.transform).gameObject.AddComponent<OR_GravityRopesAndCablesController>();
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            var fish = (Image)Get(panel, "fishImage");

            // Reeling with the slider let sink out of the zone: the reel fails after 800 steps out of it.
            panel.OnReelInStart();
            // By 17 seconds the failed reel has ended: isReelingIn is false and the fish's alpha
            // is 0.
            Frames.Wait(17f);
            Assert.False((bool)Get(panel, "isReelingIn"));
            Assert.Equal(0f, fish.color.a);

            // Space held keeps the slider up in the zone while reeling: 450 steps in it reel the catch in; it is
            // pulled up to the surface, shown, and the task completes.
            InputQueue.Press("<Keyboard>/space");
            panel.OnReelInStart();
            // waited counts whole seconds and is capped at 120, so a reel that never ends fails
            // instead of looping forever.
            float waited = 0f;
            while (!task.IsComplete && waited < 120f)
            {
                Frames.Wait(1f);
                waited += 1f;
            }
            // Space is released before the assertions, so a failing assertion does not leave the
            // key held.
            InputQueue.Release("<Keyboard>/space");
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            // More than 10 seconds of waiting shows that the catch took real reeling time rather
            // than completing at once.
            Assert.True(waited > 10f);
            kit.NoErrors();
        }

        /// <summary>
        /// A stamp is GrabStamper, a pointer move and ReleaseStamper(true). The right box depends
        /// on the drawn document: reject at x -300 for a bad colour, confirm at 300 otherwise. A
        /// stamp on neither box leaves no mark, a wrong box leaves a mark but no count, and three
        /// right stamps, each on a fresh document, complete.
        /// </summary>
        [Fact]
        public void StampDocumentsEachDocumentStampedRightCountsAWrongStampOrOneOffTheBoxesDoesNotAndThreeRightComplete()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<StampDocuments>(out var go);
            ((RectTransform)go.transform).sizeDelta = new Vector2(2000, 2000);
            var stamper = kit.Image("stamper", go.transform);
            var mark = kit.Keep(Frames.Inactive("stamp mark"));
            mark.AddComponent<RectTransform>();
            var confirm = kit.Rect("approve box", go.transform, 100, 100);
            confirm.anchoredPosition = new Vector2(300, 0);
            var reject = kit.Rect("reject box", go.transform, 100, 100);
            reject.anchoredPosition = new Vector2(-300, 0);
            var container = kit.Rect("stamps", go.transform);
            var sfx = kit.Rect("sfx", go.transform).gameObject.AddComponent<SfxGroup>();
            Set(panel, "documentPaper", kit.Rect("paper", go.transform).gameObject);
            Set(panel, "stampObject", stamper.gameObject);
            // The stamp mark is kept inactive as a prefab; stamps land in the stamps container,
            // whose child count the test reads.
            Set(panel, "stampPrefab", mark);
            Set(panel, "stampContainer", container.transform);
            Set(panel, "stampArea", kit.Rect("stamp area", go.transform, 1000, 1000));
            Set(panel, "confirmPosition", confirm);
            Set(panel, "rejectPosition", reject);
            Set(panel, "rightInfo", Enumerable.Range(0, 3).Select(i => kit.Text("stat" + i, go.transform)).ToArray());
            Set(panel, "leftInfo", new[] { kit.Text("rule", go.transform) });
            Set(panel, "feathers", new[] { kit.Image("feathers", go.transform) });
            Set(panel, "sfx", sfx);
            // Height, weight and age ranges are two-element arrays, low then high.
            Set(panel, "heightRange", new[] { 100, 200 });
            Set(panel, "weightRange", new[] { 50f, 200f });
            Set(panel, "ageRange", new[] { 1, 100 });
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform, 2000, 2000));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            // The rule text is built on opening, and its start is checked before any stamp.
            Assert.StartsWith("Feathers must", ((TextMeshProUGUI)((TextMeshProUGUI[])Get(panel, "leftInfo"))[0]).text);

            // Stamp starts from pointer zero, grabs, moves to x, runs a frame, then releases with
            // true.
            void Stamp(float x)
            {
                InputQueue.Move("<Mouse>/position", Vector2.zero);
                EngineLoop.Run(1);
                panel.GrabStamper(stamper.gameObject);
                InputQueue.Move("<Mouse>/position", new Vector2(x, 0));
                EngineLoop.Run(1);
                panel.ReleaseStamper(true);
            }
            // Reads BadColor from the private activeDocument at each call, since each decided
            // stamp brings a new document.
            bool Bad() => ((DocumentComparison)Get(panel, "activeDocument")).BadColor;

            // Stamped off both boxes, nothing is decided; the wrong box counts nothing and the next document comes.
            Stamp(0);
            Assert.Equal(0, container.childCount);
            // A bad document on confirm (300), or a good one on reject (-300), is the wrong box.
            Stamp(Bad() ? 300 : -300);
            Assert.Equal(0, (int)Get(panel, "completedCount"));
            Assert.Equal(1, container.childCount);
            for (int i = 0; i < 3; i++)
            {
                // 1.1 seconds after a stamp the marks are cleared and the next document is in
                // place.
                Frames.Wait(1.1f);
                Assert.Equal(0, container.childCount);
                Assert.False(task.IsComplete);
                Stamp(Bad() ? -300 : 300);
            }
            Assert.Equal(3, (int)Get(panel, "completedCount"));
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        /// <summary>
        /// Builds documents straight through DocumentComparison.RandomDocument with three rows of
        /// five rules: slots 0 to 2 of a row are number rules and slots 3 and 4 are feather rules.
        /// With red the only bad colour, the test checks which feather rule sets the document's
        /// colour.
        /// </summary>
        [Fact]
        public void StampDocumentsEachRowOfRulesColoursTheFeathersByItsOwnFeatherRuleAndTheLastRowsColourStands()
        {
            string[] red = { "red", "blue", "green" }, others = { "black", "purple", "yellow" };
            DocumentComparison Document(params string[][] featherRules)
            {
                // Fifteen slots each: the number array leaves slots 3 and 4 of every row null, and
                // the strings array leaves slots 0 to 2 null.
                var numberRules = new StampDocuments.NumberRuleItem[15];
                var stringsRules = new StampDocuments.StringsRuleItem[15];
                for (int row = 0; row < 3; row++)
                {
                    for (int i = 0; i < 3; i++)
                        numberRules[row * 5 + i] = new StampDocuments.NumberRuleItem(50, i);
                    // Row r takes featherRules[2r] at slot r*5 + 3 and featherRules[2r + 1] at r*5
                    // + 4, so row 2 reads featherRules[4] and [5] into slots 13 and 14.
                    stringsRules[row * 5 + 3] = new StampDocuments.StringsRuleItem(featherRules[row * 2], 3, 0);
                    stringsRules[row * 5 + 4] = new StampDocuments.StringsRuleItem(featherRules[row * 2 + 1], 3, 0);
                }
                // Red is the one bad colour to draw.
                return DocumentComparison.RandomDocument(new[] { 100, 200 }, new[] { 50f, 200f }, new[] { 1, 100 },
                    new[] { (int)C2_Comparison.SymbolicationColor.RED }, numberRules, stringsRules);
            }

            // The last row's first rule names red, so the feathers are red, whatever the rows above say.
            var document = Document(others, others, others, others, red, others);
            Assert.Equal((int)C2_Comparison.SymbolicationColor.RED, document.color);
            Assert.True(document.BadColor);
            // The first row's second rule naming red makes no row's colour red.
            document = Document(others, red, others, others, others, others);
            Assert.NotEqual((int)C2_Comparison.SymbolicationColor.RED, document.color);
            Assert.False(document.BadColor);
        }

        /// <summary>
        /// Each body is 40 by 40 with a circle collider of radius 20 and no gravity; the AI paddle
        /// starts at y 300 and the player's at -300, with goals at y 450 and -450. The puck's
        /// Rigidbody2D is moved straight to each spot and five frames are run: the AI chases a near
        /// puck, an own goal does not win, and a goal on the AI's side completes.
        /// </summary>
        [Fact]
        public void AirHockeyThePuckShotIntoTheGoalOnTheAIsSideWinsIntoThePlayersOwnGoalItDoesNot()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<AirHockey_IO>(out var go);
            ((RectTransform)go.transform).sizeDelta = new Vector2(2000, 2000);
            GameObject Body(string name, float y)
            {
                var part = kit.Rect(name, go.transform, 40, 40);
                part.anchoredPosition = new Vector2(0, y);
                var body = part.gameObject.AddComponent<Rigidbody2D>();
                body.gravityScale = 0;
                part.gameObject.AddComponent<CircleCollider2D>().radius = 20;
                return part.gameObject;
            }
            var puck = Body("puck", 0);
            var ai = Body("ai paddle", 300);
            var player = Body("player paddle", -300);
            var handle = kit.Image("paddle handle", player.transform).gameObject.AddComponent<global::Prefabs.UI.Task_Panels.Common.DraggableTaskPanel.DraggableItem>();
            // The paddle handle's DraggableItem id is set to Paddle.
            Set(handle, "id", "Paddle");
            var aiGoal = kit.Rect("ai goal", go.transform, 200, 100);
            aiGoal.anchoredPosition = new Vector2(0, 450);
            var playerGoal = kit.Rect("player goal", go.transform, 200, 100);
            playerGoal.anchoredPosition = new Vector2(0, -450);
            var aiStart = kit.Rect("ai start", go.transform);
            aiStart.anchoredPosition = new Vector2(0, 300);
            var stuck = kit.Rect("stuck spot", go.transform);
            Set(panel, "playerPaddle", player);
            Set(panel, "AIPaddle", ai);
            Set(panel, "puck", puck);
            // Goal triggers are listed player goal first, then the AI's.
            Set(panel, "goalTriggers", new[] { playerGoal, aiGoal });
            Set(panel, "puckStuckPositions", new Transform[] { stuck });
            Set(panel, "aiStartingPosition", aiStart.transform);
            Set(panel, "aiCollider", ai.GetComponent<Collider2D>());
            Set(panel, "playerCollider", player.GetComponent<Collider2D>());
            Set(panel, "boundaryCollider", kit.Rect("boundary", go.transform).gameObject.AddComponent<BoxCollider2D>());
            Set(panel, "sfx", kit.Rect("sfx", go.transform).gameObject.AddComponent<SfxGroup>());
            Set(panel, "minPlayableBoundaryX", 500f);
            Set(panel, "maxPlayableBoundaryX", -500f);
            Set(panel, "minPlayableBoundaryY", 0f);
            Set(panel, "maxPlayableBoundaryY", 500f);
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform, 2000, 2000));
            Set(panel, "proximityThresholdToPuck", 400f);
            Set(panel, "aiMovementSpeed", 5f);
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            var body = puck.GetComponent<Rigidbody2D>();

            // The AI paddle goes for a puck within its reach.
            body.position = new Vector2(100, 100);
            EngineLoop.Run(5);
            // Five frames later, with aiMovementSpeed 5, the AI paddle's x lies between 20 and
            // 100, moving toward the puck's x of 100.
            Assert.InRange(ai.GetComponent<Rigidbody2D>().position.x, 20f, 100f);

            // Into the player's own goal: no win.
            body.position = new Vector2(0, -450);
            // (0, -450) is the centre of the player's own goal, and five frames there bring no
            // win.
            EngineLoop.Run(5);
            Assert.False(task.IsComplete);

            // (0, 450) is the centre of the AI's goal; five frames later the task is complete.
            body.position = new Vector2(0, 450);
            EngineLoop.Run(5);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        /// <summary>
        /// The intercom boots once its object is activated under a TaskController: Booting Up, then
        /// Initializing Network after 3 seconds, then a text starting Complete. after 3 more.
        /// Logging a user in moves it on to New Coordinates. The broadcast button does nothing
        /// until the plug is set in a socket and let go, which fixes the panel without completing
        /// the level.
        /// </summary>
        [Fact]
        public void IntercomRepairBootsOnOpeningAndAwaitsTheLoginTheButtonBroadcastsNothingTillThePlugIsInASocket()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<IntercomRepair_IO>(out var go);
            var plug = kit.Image("plug", go.transform);
            plug.gameObject.AddComponent<CanvasGroup>();
            // Plug head, plug prompt, SlideIn and gradient are made only as named children and are
            // not set on the panel.
            kit.Rect("plug head", plug.transform);
            kit.Rect("plug prompt", plug.transform).gameObject.AddComponent<Image>();
            kit.Rect("SlideIn", go.transform);
            kit.Rect("gradient", go.transform).gameObject.AddComponent<Coffee.UIEffects.UIGradient>();
            var screen = kit.Text("screen", go.transform);
            var socket = kit.Rect("Lower Socket", go.transform).gameObject;
            Set(panel, "plug", plug.gameObject);
            Set(panel, "cord", kit.Rect("cord", go.transform).gameObject);
            Set(panel, "canvas", kit.Add<Canvas>("canvas"));
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            Set(panel, "lowerSocket", socket);
            Set(panel, "upperSocket", kit.Rect("Upper Socket", go.transform).gameObject);
            Set(panel, "screenText", screen);
            Set(panel, "gamepadCursor", kit.Cursor());
            // sfx is a public field, so its eight clips are set directly.
            panel.sfx = Enumerable.Range(0, 8).Select(i => new AudioClip { name = "sfx" + i }).ToArray();
            var level = kit.Keep(new GameObject("level")).AddComponent<global::Managers.TaskController>();
            go.transform.SetParent(level.transform);
            go.SetActive(true);
            Assert.Equal("Booting Up", screen.text);

            Frames.Wait(3f);
            Assert.Equal("Initializing Network", screen.text);
            Frames.Wait(3f);
            Assert.StartsWith("Complete.", screen.text);
            // Logging in through the UserData instance takes the screen past the Complete. text;
            // two frames let the screen update.
            global::Managers.UserData.Instance.LogIn("tester");
            EngineLoop.Run(2);
            Assert.StartsWith("New Coordinates", screen.text);

            // Not plugged in, the broadcast button does nothing.
            panel.ButtonPressed();
            Assert.False(panel.hasBroadcasted);
            Assert.False(panel.isFixed);
            // SetSocket then ReleasePlug puts the plug in the lower socket, and isFixed turns
            // true.
            panel.SetSocket(socket);
            panel.ReleasePlug();
            Assert.True(panel.isFixed);
            Assert.Equal(new Vector2(-405.637f, -187.496f), ((RectTransform)plug.transform).anchoredPosition);
            // A fixed plug alone leaves the level's task open.
            Assert.False(level.IsComplete);
            go.SetActive(false);
            kit.NoErrors();
        }

        /// <summary>
        /// The cart and cluster are driven through the master's sprite cycle, fired by hand. Two
        /// loaded bombs make the green section alternate between its two loaded sprites, and firing
        /// passes (2, 0) to OnShootCannon. A cluster stays put until OnKill, then its balloon top
        /// goes and it falls, and it is turned off a few seconds later.
        /// </summary>
        [Fact]
        public void CarnyCommandTheCartLoadsAndFiresItsBombsShowsItsLoadedFramesAndAShotClusterPopsAndFalls()
        {
            using var kit = new PanelKit();
            var frame = kit.Keep(Frames.Inactive("carny command"));
            frame.AddComponent<RectTransform>().sizeDelta = new Vector2(1000, 1000);
            var master = frame.AddComponent<global::Prefabs.UI.Task_Panels.Arcade.CarnyCommand.CarnyCommand_IO>();
            // Reads the private OnUpdateSpriteCycle delegate and calls DynamicInvoke with no
            // arguments, so its handlers must take none; the ?. skips the call when nothing is
            // subscribed.
            void Cycle() => ((System.MulticastDelegate)Get(master, "OnUpdateSpriteCycle"))?.DynamicInvoke();
            var cartObject = kit.Keep(Frames.Inactive("cart"));
            cartObject.AddComponent<Animator>();
            var cart = cartObject.AddComponent<global::Prefabs.UI.Task_Panels.Arcade.CarnyCommand.CCCart>();
            var green = kit.Image("green chamber", cartObject.transform);
            var loaded = new[] { new Sprite { name = "loaded 0" }, new Sprite { name = "loaded 1" } };
            Set(cart, "master", master);
            Set(cart, "cartPositionsX", new[] { -100f, 0f, 100f });
            // maxBombsPerColour is a byte, so the value is cast to match the field.
            Set(cart, "maxBombsPerColour", (byte)3);
            Set(cart, "cartParts", new Utilities.SerializableDictionary<global::Prefabs.UI.Task_Panels.Arcade.CarnyCommand.CCCart.CartSections, Image> { [global::Prefabs.UI.Task_Panels.Arcade.CarnyCommand.CCCart.CartSections.Green] = green });
            Set(cart, "cartIdleSprites", new Utilities.SerializableDictionary<global::Prefabs.UI.Task_Panels.Arcade.CarnyCommand.CCCart.CartSections, global::Prefabs.UI.Task_Panels.Arcade.SpriteArray>());
            Set(cart, "alternateCartSprites", new Utilities.SerializableDictionary<global::Prefabs.UI.Task_Panels.Arcade.CarnyCommand.CCCart.CartSections, global::Prefabs.UI.Task_Panels.Arcade.SpriteArray> { [global::Prefabs.UI.Task_Panels.Arcade.CarnyCommand.CCCart.CartSections.Green] = new global::Prefabs.UI.Task_Panels.Arcade.SpriteArray(loaded) });
            // The cart is activated only after its fields are set.
            cartObject.SetActive(true);
            (byte, byte)? shot = null;
            // The handler stores the two bytes it receives, so they can be compared after firing.
            cart.OnShootCannon += (g, p) => shot = (g, p);

            cart.LoadBomb(0);
            cart.LoadBomb(0);
            // Each cycle switches the green section's sprite: loaded[1], then back to loaded[0].
            Cycle();
            Assert.Same(loaded[1], green.sprite);
            Cycle();
            Assert.Same(loaded[0], green.sprite);
            cart.ActivateCannon();
            // Two LoadBomb(0) calls before firing give (2, 0).
            Assert.Equal(((byte)2, (byte)0), shot);

            // A cluster holds still till its clown is shot: then its balloons pop and it falls.
            var clusterObject = kit.Rect("cluster", null).gameObject;
            // Kept inactive while its balloons are set, then activated.
            clusterObject.SetActive(false);
            var cluster = clusterObject.AddComponent<global::Prefabs.UI.Task_Panels.Arcade.CarnyCommand.CCBalloonCluster>();
            var top = kit.Image("balloon", clusterObject.transform);
            var balloonType = typeof(global::Prefabs.UI.Task_Panels.Arcade.CarnyCommand.CCBalloonCluster).GetNestedType("Balloon", System.Reflection.BindingFlags.NonPublic);
            // Array.CreateInstance with the nested Balloon type gives an array of that element
            // type, which the balloons field needs; an object array would not fit it.
            var balloons = System.Array.CreateInstance(balloonType, 1);
            var balloon = System.Activator.CreateInstance(balloonType);
            balloonType.GetField("balloonTop").SetValue(balloon, top);
            balloonType.GetField("balloonString").SetValue(balloon, kit.Image("string", clusterObject.transform));
            balloons.SetValue(balloon, 0);
            Set(cluster, "balloons", balloons);
            Set(cluster, "master", master);
            clusterObject.SetActive(true);
            Frames.Wait(0.5f);
            // Half a second after activation the cluster is still at the origin: it does not fall
            // before its clown is shot.
            Assert.Equal(Vector3.zero, clusterObject.transform.position);
            cluster.OnKill(default);
            // After OnKill, one sprite cycle hides the balloon top.
            Cycle();
            Assert.False(top.enabled);
            Frames.Wait(0.5f);
            // Half a second later it has fallen below y -50.
            Assert.True(clusterObject.transform.position.y < -50f);
            // Off the game's frame, it is put away.
            Frames.Wait(3f);
            Assert.False(clusterObject.activeSelf);
            kit.NoErrors();
        }

        /// <summary>
        /// Sweep presses the broom at the start x, then moves the pointer in steps of 10 units, one
        /// frame per step, so the broom pushes through the feathers instead of jumping past them.
        /// Let go after a sweep to 300, both feathers rest between x 300 and 400 and the broom is
        /// back home; swept on to 600, into the pan at x 600, both are gone and the task completes.
        /// </summary>
        [Fact]
        public void SweepFeathersTheHeldBroomPushesTheFeathersItTouchesAndAllInThePanComplete()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<SweepFeathers>(out var go);
            ((RectTransform)go.transform).sizeDelta = new Vector2(2000, 2000);
            var broom = kit.Image("broom", go.transform);
            // The broom is 100 wide and 300 tall, spanning y -150 to 150 at its start, which
            // covers both feathers at y 0 and 100.
            broom.rectTransform.sizeDelta = new Vector2(100, 300);
            var feathers = new[] { new Vector2(40, 0), new Vector2(40, 100) }.Select(at =>
            {
                var feather = kit.Image("feather", go.transform);
                feather.rectTransform.anchoredPosition = at;
                return feather.gameObject;
            }).ToArray();
            var pan = kit.Rect("pan", go.transform, 200, 400);
            pan.anchoredPosition = new Vector2(600, 0);
            Set(panel, "broom", broom.gameObject);
            Set(panel, "feathers", feathers);
            Set(panel, "featherSprites", new[] { new Sprite { name = "feather" } });
            Set(panel, "panTrigger", pan);
            Set(panel, "sweepArea", kit.Rect("sweep area", go.transform, 2000, 2000));
            Set(panel, "sfx", kit.Rect("sfx", go.transform).gameObject.AddComponent<SfxGroup>());
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform, 2000, 2000));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();

            void Sweep(float from, float to)
            {
                InputQueue.Move("<Mouse>/position", new Vector2(from, 0));
                EngineLoop.Run(1);
                panel.ChangeBroomState(true);
                // From 0 to 300 in steps of 10 is 31 positions, both ends included; from 0 to 600
                // it is 61.
                for (float x = from; x <= to; x += 10)
                {
                    InputQueue.Move("<Mouse>/position", new Vector2(x, 0));
                    EngineLoop.Run(1);
                }
            }

            // Swept half way and let go, the feathers stay where the broom left them; the broom goes back.
            Sweep(0, 300);
            panel.ChangeBroomState(false);
            // Let go, the feathers keep the x where the broom left them, between 300 and 400.
            Assert.All(feathers, f => Assert.InRange(f.transform.position.x, 300f, 400f));
            Assert.Equal(Vector3.zero, broom.transform.localPosition);
            Assert.False(task.IsComplete);

            // Taken up again, swept on into the pan.
            Sweep(0, 600);
            Assert.All(feathers, f => Assert.False(f.activeSelf));
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        /// <summary>
        /// Moves the pointer to from, grabs, moves to to and runs two frames, then calls release if
        /// one was given; with null the drag ends still held.
        /// </summary>
        static void DragTo(Vector2 from, Vector2 to, System.Action grab, System.Action release)
        {
            InputQueue.Move("<Mouse>/position", from);
            EngineLoop.Run(1);
            grab();
            InputQueue.Move("<Mouse>/position", to);
            EngineLoop.Run(2);
            release?.Invoke();
        }

        /// <summary>
        /// Planets start at their anchors, and planet i belongs on outlines[i]. Let go on another
        /// outline, a planet returns home; let go 10 units off its own, it is set on it. An aligned
        /// planet can't be dragged again, and both aligned complete.
        /// </summary>
        [Fact]
        public void AlignPlanetsEachPlanetLetGoOnItsOwnOutlineStaysTheWrongOneSendsItBackAndAllAlignedComplete()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<AlignPlanets_IO>(out var go);
            ((RectTransform)go.transform).sizeDelta = new Vector2(2000, 2000);
            RectTransform At(string name, float x, float y) { var r = kit.Rect(name, go.transform); r.anchoredPosition = new Vector2(x, y); return r; }
            var planets = Enumerable.Range(0, 2).Select(i => kit.Image("planet" + i, go.transform).gameObject).ToArray();
            var outlines = new[] { At("outline0", 300, 0), At("outline1", 300, 300) }.Select(r => r.gameObject.AddComponent<Image>()).ToArray();
            Set(panel, "planets", planets);
            Set(panel, "outlines", outlines);
            Set(panel, "anchors", new[] { At("home0", -300, 0).transform, At("home1", -300, 300).transform });
            Set(panel, "sfx", kit.Rect("sfx", go.transform).gameObject.AddComponent<SfxGroup>());
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform, 2000, 2000));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            // Opening puts planet 1 at its anchor, home1 at (-300, 300).
            Assert.Equal(new Vector3(-300, 300, 0), planets[1].transform.position);

            // The first planet on the second's outline goes back home.
            DragTo(new Vector2(-300, 0), new Vector2(300, 300), () => panel.StartDrag(0), panel.ReleaseDrag);
            Assert.Equal(new Vector3(-300, 0, 0), planets[0].transform.position);
            // (310, 10) is 10 units off outline 0 on each axis, and the planet lands exactly on
            // (300, 0).
            DragTo(new Vector2(-300, 0), new Vector2(310, 10), () => panel.StartDrag(0), panel.ReleaseDrag);
            Assert.Equal(new Vector3(300, 0, 0), planets[0].transform.position);
            Assert.False(task.IsComplete);
            // An aligned planet can't be taken up again.
            DragTo(new Vector2(300, 0), new Vector2(0, 0), () => panel.StartDrag(0), panel.ReleaseDrag);
            Assert.Equal(new Vector3(300, 0, 0), planets[0].transform.position);
            DragTo(new Vector2(-300, 300), new Vector2(300, 300), () => panel.StartDrag(1), panel.ReleaseDrag);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        /// <summary>
        /// The drop zone is a 100 by 100 trigger on the panel object at offset (400, 0), with a
        /// kinematic body; the book has its own collider and a gravity-free body. Let go at x 0,
        /// off the zone, the book is back at x -400; carried to x 400 and never let go, it is taken
        /// on reaching the zone.
        /// </summary>
        [Fact]
        public void GetBookBasementTheBookLetGoOffTheDropZoneGoesBackAndTheOneBroughtToItIsTaken()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<GetBookBasement_IO>(out var go);
            ((RectTransform)go.transform).sizeDelta = new Vector2(2000, 2000);
            var zone = go.AddComponent<BoxCollider2D>();
            zone.isTrigger = true;
            zone.size = new Vector2(100, 100);
            zone.offset = new Vector2(400, 0);
            go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            var book = kit.Image("book", go.transform);
            book.rectTransform.anchoredPosition = new Vector2(-400, 0);
            book.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(20, 20);
            book.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
            Set(panel, "books", new[] { book.gameObject });
            Set(panel, "poofNoise", new AudioClip { name = "poof" });
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform, 2000, 2000));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();

            DragTo(new Vector2(-400, 0), new Vector2(0, 0), () => panel.PickUpEvidence(book.gameObject), panel.ReleaseEvidence);
            EngineLoop.Run(3);
            Assert.Equal(new Vector3(-400, 0, 0), book.transform.position);
            Assert.False(task.IsComplete);

            // No release here: the book is taken while still carried, within three frames of
            // reaching the zone.
            DragTo(new Vector2(-400, 0), new Vector2(400, 0), () => panel.PickUpEvidence(book.gameObject), null);
            EngineLoop.Run(3);
            Assert.False(book.gameObject.activeSelf);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        /// <summary>
        /// Foods are dragged with the real mouse, and the feeding is checked on the mouth. A food
        /// let go off the mouth is back at its table place, one let go on the mouth at x 400 is
        /// eaten and the open mouth shows, and with both eaten the task completes.
        /// </summary>
        [Fact]
        public void FeedYeeUckyEachFoodDraggedIntoTheMouthIsEatenOneLetGoElsewhereGoesBackAndAllEatenComplete()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<FeedYeeUcky>(out var go);
            ((RectTransform)go.transform).sizeDelta = new Vector2(2000, 2000);
            var table = kit.Rect("table", go.transform);
            var foods = new[] { -300f, -500f }.Select(x =>
            {
                var food = kit.Image("food", table);
                food.rectTransform.anchoredPosition = new Vector2(x, 0);
                return food.rectTransform;
            }).ToArray();
            var mouth = kit.Rect("mouth", go.transform);
            mouth.anchoredPosition = new Vector2(400, 0);
            var shut = kit.Rect("mouth shut", go.transform).gameObject;
            var open = kit.Rect("mouth open", go.transform).gameObject;
            Set(panel, "foods", foods);
            Set(panel, "foodParent", table.transform);
            Set(panel, "mouthTrigger", mouth);
            Set(panel, "mouthObjects", new[] { shut, open });
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform, 2000, 2000));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();

            // Feed presses at fromX, drags to toX and releases, giving each step one frame.
            void Feed(float fromX, float toX)
            {
                InputQueue.Move("<Mouse>/position", new Vector2(fromX, 0));
                EngineLoop.Run(1);
                InputQueue.Press("<Mouse>/leftButton");
                EngineLoop.Run(1);
                InputQueue.Move("<Mouse>/position", new Vector2(toX, 0));
                EngineLoop.Run(1);
                InputQueue.Release("<Mouse>/leftButton");
                EngineLoop.Run(1);
            }

            // Let go at x 0, short of the mouth at 400, the first food is back at (-300, 0).
            Feed(-300, 0);
            Assert.Equal(new Vector3(-300, 0, 0), foods[0].position);
            Feed(-300, 400);
            Assert.False(foods[0].gameObject.activeSelf);
            Assert.True(open.activeSelf);
            Assert.False(task.IsComplete);
            Feed(-500, 400);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        /// <summary>
        /// Two gauges, horizontal then vertical, each run from 0 to 1 at speed 1, so a gauge
        /// stopped t seconds after it starts reads about t. Button clicks stop them and start the
        /// roll. The start box and the 100-point hole share the spot (0, -300).
        /// </summary>
        [Fact]
        public void SkeeballTheGaugesStoppedByTheButtonAimTheRollOneOffTheLaneIsLostAndOneIntoAHoleScoresAndCompletes()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<Skeeball_IO>(out var go);
            RectTransform At(string name, float x, float y) { var r = kit.Rect(name, go.transform); r.anchoredPosition = new Vector2(x, y); return r; }
            // Gauge builds an AimValue for one direction with its own fill image.
            Skeeball_IO.AimValue Gauge(Skeeball_IO.AimValue.EValueDirection direction) => new Skeeball_IO.AimValue
            {
                type = Skeeball_IO.AimValue.EAimType.Gauge, direction = direction, gaugeFill = kit.Image("gauge", go.transform),
                minValue = 0f, maxValue = 1f, speed = 1f
            };
            var ballObject = At("ball", 0, 0).gameObject;
            var body = ballObject.AddComponent<Rigidbody2D>();
            body.gravityScale = 0f;
            var lane = kit.Rect("lane", go.transform).gameObject.AddComponent<PolygonCollider2D>();
            // The lane is a trigger polygon 600 wide and 800 tall, from (-300, -400) to (300,
            // 400).
            lane.points = new[] { new Vector2(-300, -400), new Vector2(300, -400), new Vector2(300, 400), new Vector2(-300, 400) };
            lane.isTrigger = true;
            var holeObject = At("hole", 0, -300).gameObject;
            var hole = holeObject.AddComponent<Skeeball_IO_Hole>();
            holeObject.AddComponent<CircleCollider2D>().radius = 30f;
            Set(hole, "points", 100);
            var score = kit.Text("score", go.transform);
            Set(panel, "values", new[] { Gauge(Skeeball_IO.AimValue.EValueDirection.Horizontal), Gauge(Skeeball_IO.AimValue.EValueDirection.Vertical) });
            Set(panel, "startableAreaBoxRoot", At("start box", 0, -300));
            // The start box is 400 wide and 50 tall.
            Set(panel, "startableAreaBox", new Skeeball_IO.Box(400, 50));
            Set(panel, "limitArea", lane);
            Set(panel, "preLaunchPosition", At("rack", 0, -450));
            Set(panel, "durationToLaunch", 0.3f);
            Set(panel, "radiusToCheckInstantHole", 10f);
            Set(panel, "maskToCheckInstantHole", (LayerMask)(~0));
            // launchImpulse points down the lane, (0, -2000).
            Set(panel, "launchImpulse", new Vector2(0, -2000));
            Set(panel, "durationToEnd", 0.3f);
            Set(panel, "durationToInstantEnd", 0.3f);
            Set(panel, "scaleToEnd", new Vector3(0.5f, 0.5f, 1f));
            Set(panel, "colorToEnd", Color.gray);
            // endScoreTextFormat puts the score into {0}, giving texts such as 0 points and 100
            // points.
            Set(panel, "endScorePerfectMinValue", 1000);
            Set(panel, "endScoreTextFormat", "{0} points");
            Set(panel, "endScore", score);
            Set(panel, "ball", new Skeeball_IO.Ball { gameObject = ballObject, transform = ballObject.transform, physic = body, visuals = new[] { ballObject.AddComponent<Image>() } });
            Set(panel, "securityLimit", new Skeeball_IO.Box(800, 1000));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();

            // Both gauges stopped at once: aimed at the lane's left end with no strength, the ball stops, lost.
            panel.OnButtonClick();
            panel.OnButtonClick();
            Frames.Wait(1f);
            Assert.Equal("0 points", score.text);
            Assert.False(task.IsComplete);

            // Rolled again, stopped a quarter and a half way: shot down the lane, it leaves it, lost.
            panel.OnButtonClick();
            Frames.Wait(0.25f);
            panel.OnButtonClick();
            Frames.Wait(0.5f);
            panel.OnButtonClick();
            Frames.Wait(1.5f);
            Assert.Equal("0 points", score.text);

            // Rolled again, the horizontal gauge stopped half way: the ball starts on the hole and drops in.
            panel.OnButtonClick();
            Frames.Wait(0.5f);
            // Half a second on the horizontal gauge gives about 0.5, the middle of the 400-wide
            // start box and so the hole's x of 0; the vertical gauge is stopped at once.
            panel.OnButtonClick();
            panel.OnButtonClick();
            Frames.Wait(1f);
            // The hole's 100 points fill the format, and the task completes.
            Assert.Equal("100 points", score.text);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        /// <summary>
        /// Each ButtonPressed toggles a line's tick, the line's first child image, and the progress
        /// text counts ticked lines out of three. SubmitReport with two of the three ticked leaves
        /// the task open; with all three it completes within 1.2 seconds.
        /// </summary>
        [Fact]
        public void SubmitDailyReportIsSentOnlyWithEveryLineTickedAndSendingItCompletesTheTask()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<SubmitDailyReport_IO>(out var go);
            var lines = Enumerable.Range(0, 3).Select(i =>
            {
                var line = kit.Image("line" + i, go.transform).gameObject;
                kit.Image("tick", line.transform);
                return line;
            }).ToArray();
            var text = kit.Text("progress", go.transform);
            Set(panel, "buttons", lines);
            Set(panel, "text", text);
            Set(panel, "submitButton", kit.Rect("submit", go.transform).gameObject);
            Set(panel, "sfx", new[] { new AudioClip { name = "tick" } });
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            // ResetIO runs after the round is opened and before any tick.
            panel.ResetIO();

            // Two lines ticked, one ticked and unticked: the report is not sent.
            panel.ButtonPressed(lines[0]);
            panel.ButtonPressed(lines[1]);
            panel.ButtonPressed(lines[2]);
            panel.ButtonPressed(lines[2]);
            EngineLoop.Run(3);
            Assert.Equal("2/3", text.text);
            Assert.False(lines[2].transform.GetChild(0).GetComponent<Image>().enabled);
            panel.SubmitReport();
            Frames.Wait(1.2f);
            Assert.False(task.IsComplete);

            panel.ButtonPressed(lines[2]);
            EngineLoop.Run(3);
            panel.SubmitReport();
            Frames.Wait(1.2f);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        /// <summary>
        /// The pusher's EventTrigger gets OnPointerDown once, and each hold afterwards moves the
        /// pointer, sends OnDrag and waits 0.6 seconds. The potato sits between places at x 0, 100
        /// and 200 and moves on one place for each push, and reaching the last place completes.
        /// </summary>
        [Fact]
        public void StuffPotatoThePusherShovedAgainstThePotatoPushesItAPlaceAtATimeAndTheLastPlaceCompletes()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<StuffPotatoInExhaustPipe_IO>(out var go);
            ((RectTransform)go.transform).sizeDelta = new Vector2(2000, 2000);
            var pusher = kit.Image("pusher", go.transform);
            pusher.rectTransform.anchoredPosition = new Vector2(-400, 0);
            var pusherCollider = pusher.gameObject.AddComponent<BoxCollider2D>();
            pusherCollider.size = new Vector2(40, 40);
            var potato = kit.Image("potato", go.transform).gameObject;
            var potatoCollider = potato.AddComponent<BoxCollider2D>();
            potatoCollider.size = new Vector2(40, 40);
            var places = new[] { 0f, 100f, 200f }.Select(x => { var r = kit.Rect("place", go.transform); r.anchoredPosition = new Vector2(x, 0); return r.transform; }).ToArray();
            Set(panel, "draggable", pusher);
            Set(panel, "draggableCollider", pusherCollider);
            Set(panel, "potato", potato);
            Set(panel, "potatoCollider", potatoCollider);
            Set(panel, "potatoPositions", places);
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform, 2000, 2000));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            var press = pusher.GetComponent<UnityEngine.EventSystems.EventTrigger>();
            void HoldAt(float x)
            {
                InputQueue.Move("<Mouse>/position", new Vector2(x, 0));
                EngineLoop.Run(1);
                press.OnDrag(null);
                Frames.Wait(0.6f);
            }

            InputQueue.Move("<Mouse>/position", new Vector2(-400, 0));
            EngineLoop.Run(1);
            press.OnPointerDown(null);
            // Held short of the potato, nothing moves.
            HoldAt(-200);
            // At x -200 the 40-wide pusher spans -220 to -180, clear of the potato's -20 to 20, so
            // the potato stays at 0.
            Assert.Equal(Vector3.zero, potato.transform.position);
            // At -30 the pusher spans -50 to -10 and overlaps the potato, which moves one place,
            // to x 100.
            HoldAt(-30);
            Assert.Equal(new Vector3(100, 0, 0), potato.transform.position);
            Assert.False(task.IsComplete);
            // At 70 the pusher spans 50 to 90 and meets the potato at 100, which spans 80 to 120;
            // it moves to 200, the last place, and the task completes.
            HoldAt(70);
            Assert.Equal(new Vector3(200, 0, 0), potato.transform.position);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        /// <summary>
        /// The bucket follows the held mouse and goes back to x -500 when let go; held over each
        /// fire at x 200 and 500, it clears that fire's Fire bool. Only the second fire's dousing
        /// is given extra time, 1.1 seconds, and it completes the task.
        /// </summary>
        [Fact]
        public void FixFireDesertTheBucketHeldOverEachFireDousesItAndWithNoneBurningTheTaskCompletes()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<FixFireDesert>(out var go);
            ((RectTransform)go.transform).sizeDelta = new Vector2(2000, 2000);
            var bucket = kit.Image("bucket", go.transform);
            bucket.rectTransform.anchoredPosition = new Vector2(-500, 0);
            var fires = new[] { 200f, 500f }.Select(x =>
            {
                var flame = kit.Rect("fire", go.transform);
                flame.anchoredPosition = new Vector2(x, 0);
                return flame.gameObject.AddComponent<Animator>();
            }).ToArray();
            Set(panel, "bucketObj", bucket.gameObject);
            Set(panel, "fire", fires);
            Set(panel, "smokeCenter", kit.Rect("smoke", go.transform).gameObject);
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform, 2000, 2000));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            // Move runs two frames after each pointer move.
            void Move(float x) { InputQueue.Move("<Mouse>/position", new Vector2(x, 0)); EngineLoop.Run(2); }

            // Held away from the fires nothing is doused; let go, the bucket goes back.
            Move(-500);
            InputQueue.Press("<Mouse>/leftButton");
            EngineLoop.Run(1);
            Move(-100);
            Assert.Equal(new Vector2(-100, 0), bucket.rectTransform.anchoredPosition);
            Assert.All(fires, f => Assert.True(f.GetBool("Fire")));
            InputQueue.Release("<Mouse>/leftButton");
            EngineLoop.Run(2);
            Assert.Equal(new Vector2(-500, 0), bucket.rectTransform.anchoredPosition);

            Move(-500);
            InputQueue.Press("<Mouse>/leftButton");
            EngineLoop.Run(1);
            Move(200);
            Assert.False(fires[0].GetBool("Fire"));
            Assert.False(task.IsComplete);
            // Over the second fire 1.1 seconds pass before its Fire bool is checked; the first
            // fire was cleared within two frames.
            Move(500);
            Frames.Wait(1.1f);
            Assert.False(fires[1].GetBool("Fire"));
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            // The button is released at the end, so it is not left down for later tests.
            InputQueue.Release("<Mouse>/leftButton");
            EngineLoop.Run(1);
            kit.NoErrors();
        }

        /// <summary>
        /// The scythe follows the pressed mouse, and its 10 by 10 blade crossing a stalk shows that
        /// stalk's cutline and drops its top. Stalks sit at x 0 and 300, with tops 200 above them;
        /// a cut top falls to y 140 within 0.5 seconds.
        /// </summary>
        [Fact]
        public void CutWheatTheHeldScythesBladeThroughEachStalkCutsItAndAllCutComplete()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<CutWheat>(out var go);
            ((RectTransform)go.transform).sizeDelta = new Vector2(2000, 2000);
            var scythe = kit.Image("scythe", go.transform);
            scythe.rectTransform.anchoredPosition = new Vector2(-500, 0);
            var animator = scythe.gameObject.AddComponent<Animator>();
            var blade = kit.Rect("blade", scythe.transform, 10, 10);
            var xs = new[] { 0f, 300f };
            var tops = xs.Select(x => { var top = kit.Image("wheat top", go.transform); top.rectTransform.anchoredPosition = new Vector2(x, 200); return top; }).ToArray();
            var stalks = xs.Select(x => { var r = kit.Rect("stalk", go.transform); r.anchoredPosition = new Vector2(x, 0); return r; }).ToArray();
            var cutlines = xs.Select(x => kit.Rect("cutline", go.transform).gameObject).ToArray();
            Set(panel, "scytheAnimator", animator);
            Set(panel, "scytheTrigger", blade.transform);
            Set(panel, "wheatTops", tops);
            Set(panel, "wheatTriggers", stalks);
            Set(panel, "wheatCutlines", cutlines);
            Set(panel, "sfx", kit.Rect("sfx", go.transform).gameObject.AddComponent<SfxGroup>());
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform, 2000, 2000));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            void Move(float x) { InputQueue.Move("<Mouse>/position", new Vector2(x, 0)); EngineLoop.Run(2); }

            // Without the scythe held, the pointer through a stalk cuts nothing.
            Move(0);
            Assert.All(cutlines, c => Assert.False(c.activeSelf));
            Move(-500);
            InputQueue.Press("<Mouse>/leftButton");
            EngineLoop.Run(1);
            Move(0);
            Assert.True(cutlines[0].activeSelf);
            Frames.Wait(0.5f);
            // The cut top went from y 200 to 140, 60 units down, in half a second.
            Assert.Equal(new Vector2(0, 140), tops[0].rectTransform.anchoredPosition);
            Assert.False(task.IsComplete);
            Move(300);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            InputQueue.Release("<Mouse>/leftButton");
            EngineLoop.Run(1);
            kit.NoErrors();
        }

        /// <summary>
        /// A poke is the stick's tip moving onto a coconut at y 300 and then off it to y 0. Held on
        /// a coconut for half a second counts as one poke, and two more drop it within a second;
        /// three pokes bring the second coconut down and complete.
        /// </summary>
        [Fact]
        public void CoconutsThreePokesOfTheHeldSticksTipDropACoconutATouchHeldStillIsOnePokeAndAllDownComplete()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<Coconuts>(out var go);
            ((RectTransform)go.transform).sizeDelta = new Vector2(2000, 2000);
            var stick = kit.Image("stick", go.transform);
            stick.rectTransform.anchoredPosition = new Vector2(-500, 0);
            var tip = kit.Rect("tip", stick.transform, 10, 10);
            var coconuts = new[] { 0f, 300f }.Select(x => { var c = kit.Image("coconut", go.transform); c.rectTransform.anchoredPosition = new Vector2(x, 300); return c.rectTransform; }).ToArray();
            Set(panel, "stick", stick.gameObject);
            Set(panel, "stickTarget", tip.gameObject);
            Set(panel, "coconuts", coconuts);
            Set(panel, "sfx", kit.Rect("sfx", go.transform).gameObject.AddComponent<SfxGroup>());
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform, 2000, 2000));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            void Move(float x, float y) { InputQueue.Move("<Mouse>/position", new Vector2(x, y)); EngineLoop.Run(2); }
            // Poke moves to the coconut's height, then down to 0, with two frames each.
            void Poke(float x) { Move(x, 300); Move(x, 0); }

            Move(-500, 0);
            InputQueue.Press("<Mouse>/leftButton");
            EngineLoop.Run(1);
            // Held on the coconut, the tip pokes it once.
            Move(0, 300);
            Frames.Wait(0.5f);
            Move(0, 0);
            Poke(0);
            // After the hold and one Poke, two pokes in all, the coconut is still at (0, 300).
            Assert.Equal(new Vector2(0, 300), coconuts[0].anchoredPosition);
            Poke(0);
            Frames.Wait(1f);
            // On the third poke the coconut is hidden within one second.
            Assert.False(coconuts[0].gameObject.activeSelf);
            Assert.False(task.IsComplete);
            for (int i = 0; i < 3; i++) Poke(300);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            InputQueue.Release("<Mouse>/leftButton");
            EngineLoop.Run(1);
            kit.NoErrors();
        }

        /// <summary>
        /// Uses a bullet on its own, with no panel: Init, then Disable turns the root off and frees
        /// the bullet. Enable marks it used. Sent off with GoAway, it moves on its own at
        /// moveSpeedOnItsOwn 100, while Rotate makes its rotation rect spin.
        /// </summary>
        [Fact]
        public void GoalKeeperBulletOutOfAShotGoesBackToThePoolAndSentAwayItFliesOnAndSpins()
        {
            using var kit = new PanelKit();
            var go = kit.Keep(Frames.Inactive("bullet"));
            var bullet = go.AddComponent<GoalKeeper_IO_Bullet>();
            var move = kit.Rect("move", go.transform);
            var rot = kit.Rect("rot", move);
            Set(bullet, "root", go);
            Set(bullet, "moveRect", move);
            Set(bullet, "rotRect", rot);
            Set(bullet, "visualRect", kit.Rect("visual", rot));
            Set(bullet, "moveSpeedOnItsOwn", 100f);
            Set(bullet, "rotationSpeed", 10f);
            go.SetActive(true);
            // Init runs once while the root is active, before the first Disable.
            bullet.Init();
            bullet.Disable();
            Assert.False(go.activeSelf);
            Assert.False(bullet.IsUsed);

            bullet.Enable();
            Assert.True(bullet.IsUsed);
            bullet.Rotate();
            bullet.GoAway(new Vector2(0, 1000), false);
            Frames.Wait(1f);
            Assert.True(bullet.IsMovingOnItOwn());
            // 100 units a second for one second; the y range of 90 to 110 allows for frame timing.
            Assert.InRange(move.position.y, 90f, 110f);
            Assert.NotEqual(0f, rot.localEulerAngles.z);
            bullet.Disable();
            Assert.False(bullet.IsMovingOnItOwn());
            kit.NoErrors();
        }

        /// <summary>
        /// autoComplete is on with timeToAutoComplete 1. OpenDoor shows the open door, the bird and
        /// the scare sprite, and the task then completes between 0.5 and 1.1 seconds later.
        /// </summary>
        [Fact]
        public void OpenIronMaidenTheOpenedDoorJumpScaresAndAnAutoCompletingMaidenCompletesAfterItsTime()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<OpenIronMaiden_IO>(out var go);
            var open = kit.Rect("open door", go.transform).gameObject;
            var bird = kit.Rect("bird", go.transform).gameObject;
            var frame = kit.Image("frame", go.transform);
            var scare = new Sprite { name = "scare" };
            Set(panel, "openDoor", open);
            Set(panel, "closedDoor", kit.Rect("closed door", go.transform).gameObject);
            Set(panel, "jumpscareBird", bird);
            Set(panel, "jumpscareScreen", scare);
            Set(panel, "regularBg", new Sprite { name = "regular" });
            Set(panel, "frame", frame);
            Set(panel, "sfx", kit.Rect("sfx", go.transform).gameObject.AddComponent<SfxGroup>());
            Set(panel, "autoComplete", true);
            Set(panel, "timeToAutoComplete", 1f);
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            Assert.False(bird.activeSelf);

            panel.OpenDoor();
            Assert.True(open.activeSelf && bird.activeSelf);
            Assert.Same(scare, frame.sprite);
            Frames.Wait(0.5f);
            Assert.False(task.IsComplete);
            Frames.Wait(0.6f);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }
    }
}
