/*
 * Tests four task panels and the emergency button, each in its own PanelKit that is disposed when
 * the test returns. Every test builds the panel's object tree by hand, wires the panel's fields by
 * name with Set, and opens the panel through the round from kit.TaskFor and ToggleInteract. It
 * then drives the panel through queued pointer input, cursor moves or direct handler calls,
 * advancing time with Frames.Wait or EngineLoop.RunFrame. Each test checks the Task's IsComplete,
 * the round's IsCompleted and visible side effects, and ends with kit.NoErrors. Static state the
 * tests touch (PhotonNetwork.OfflineMode, PlayerController.PlayerControllers) is put back in
 * finally blocks so it does not carry into other tests.
 */
using System.Linq;
using Photon.Pun;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Managers.GameManagers;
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
    public class TaskPanelRestTests
    {
        /// <summary>
        /// The battery only completes the task after it has been renamed to BatteryPlus, so the
        /// same pointer path first proves following and then proves completion.
        /// </summary>
        [Fact]
        public void GetBatteryTheDraggedBatteryFollowsThePointerOnlyThePlusBatteryInThePouchCompletesAndThePanelCloses()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<GetBattery_IO>(out var go);
            // A 100 by 100 trigger on the panel object, which is moved to (400, 300) below, so a
            // pointer at (400, 300) lands the battery inside it.
            var pouchZone = go.AddComponent<BoxCollider2D>();
            pouchZone.isTrigger = true;
            pouchZone.size = new Vector2(100, 100);
            var lid = kit.Image("lid", go.transform);
            lid.gameObject.AddComponent<Animator>();
            var frame = kit.Rect("main frame", go.transform, 1000, 600);
            var battery = kit.Image("BlackBattery", frame).gameObject;
            var body = battery.AddComponent<Rigidbody2D>();
            // With zero gravity the body does not drift between frames, so the exact position
            // equality below holds.
            body.gravityScale = 0;
            battery.AddComponent<BoxCollider2D>().size = new Vector2(20, 20);
            battery.AddComponent<ParticleSystem>();
            var spark = kit.Rect("spark", battery.transform).gameObject;
            // The spark starts inactive, so its activeSelf after completion can only come from the
            // panel switching it on.
            spark.SetActive(false);
            var pouch = kit.Image("pouch", go.transform).gameObject;
            pouch.AddComponent<EdgeCollider2D>();
            var target = kit.Rect("target anchor", go.transform);
            Set(panel, "lid", lid.gameObject);
            Set(panel, "lidSprite", lid);
            Set(panel, "canvas", kit.Add<Canvas>("canvas"));
            Set(panel, "mainFrame", frame);
            Set(panel, "battery", battery);
            Set(panel, "pouchBlack", kit.Image("pouch shade", go.transform).gameObject);
            Set(panel, "pouch", pouch);
            Set(panel, "batteryAnchor", kit.Rect("battery anchor", frame).gameObject);
            Set(panel, "targetAnchor", target.transform);
            Set(panel, "gamepadCursor", kit.Keep(Frames.Inactive("cursor")).AddComponent<GamepadCursor>());
            go.transform.position = new Vector3(400, 300);
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            // Starting at (-400, -300), far from the trigger, the battery can reach (400, 300)
            // only by following the pointer.
            battery.transform.position = new Vector3(-400, -300);

            // Held, the battery follows the pointer; the black battery (a saboteur's) in the pouch does nothing.
            panel.PickUpBattery(battery);
            InputQueue.Move("<Mouse>/position", new Vector2(400, 300));
            Frames.Wait(0.2f);
            // After 0.2 s the held battery sits exactly at the pointer with z of 0, yet the task
            // stays open because the battery is still named BlackBattery.
            Assert.Equal(new Vector3(400, 300, 0), battery.transform.position);
            Assert.False(task.IsComplete);

            // The plus battery in the pouch lights up and completes; the panel closes (before its frame's move, 2.5 s on).
            InputQueue.Move("<Mouse>/position", new Vector2(-400, -300));
            Frames.Wait(0.2f);
            battery.name = "BatteryPlus";
            InputQueue.Move("<Mouse>/position", new Vector2(400, 300));
            Frames.Wait(0.2f);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            Assert.True(spark.activeSelf);
            // Unity's overloaded equality makes a destroyed Rigidbody2D compare equal to null, so
            // this shows the body was removed on completion.
            Assert.True(body == null);
            // About 0.9 s after the first move, which is still short of the frame's 2.5 s move,
            // the panel object is already inactive.
            Frames.Wait(0.5f);
            Assert.False(go.activeSelf);
            kit.NoErrors();
        }

        [Fact]
        public void OrganizeKnivesEachKnifeShowsItsOutlineAKnifeLetGoAwayGoesHomeAndTheSecondPlacedCompletes()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<OrganizeKnives_IO>(out var go);
            var frame = kit.Rect("main frame", go.transform, 800, 800);
            // Seven sprites are shared, so knife i and outline i carry the same sprite on the
            // knife and on the outline's shadow.
            var sprites = Enumerable.Range(0, 7).Select(i => new Sprite { name = "knife" + i }).ToArray();
            var outlines = Enumerable.Range(0, 7).Select(i =>
            {
                var outline = kit.Rect("outline" + i, frame, 60, 200);
                // Outlines are 100 apart from -300, so i = 0 sits at -300 and i = 6 at 300.
                outline.localPosition = new Vector3(-300 + 100 * i, 0);
                kit.Image("shadow", outline).sprite = sprites[i];
                return outline;
            }).ToArray();
            var knives = Enumerable.Range(0, 7).Select(i =>
            {
                var knife = kit.Image("knife" + i, frame);
                knife.sprite = sprites[i];
                var variants = kit.Rect("variants", knife.transform);
                // Both variants start inactive; after opening, exactly one per knife must be
                // active.
                kit.Rect("plain", variants).gameObject.SetActive(false);
                kit.Rect("striped", variants).gameObject.SetActive(false);
                return knife.gameObject;
            }).ToArray();
            var cursor = kit.Cursor();
            Set(panel, "_knives", knives);
            Set(panel, "_outlines", outlines.Select(o => o.gameObject).ToArray());
            Set(panel, "canvas", kit.Add<Canvas>("canvas"));
            Set(panel, "mainFrame", frame);
            Set(panel, "_knivesOffset", new Vector2[7]);
            Set(panel, "gamepadCursor", cursor);
            Set(panel, "_panelContentsParent", kit.Rect("contents", go.transform).gameObject);
            // Offline mode is set only for this test and is cleared in finally even when an
            // assertion fails.
            PhotonNetwork.OfflineMode = true;
            try
            {
                var round = kit.TaskFor(go);
                round.ToggleInteract();
                var task = go.GetComponent<Task>();
                // Once opened, every outline and its shadow child are shown.
                Assert.All(outlines, o => Assert.True(o.gameObject.activeSelf && o.GetChild(0).gameObject.activeSelf));
                Assert.All(knives, k => Assert.Single(Enumerable.Range(0, 2), v => k.transform.GetChild(0).GetChild(v).gameObject.activeSelf));

                // A held knife follows the cursor (from the frame's corner); let go away from the outline, it goes to its home slot.
                var home = (Vector3)((Vector2[])Get(panel, "homePos"))[3];
                panel.PickUpKnife(knives[3]);
                cursor.gamepadCursor.position = new Vector3(-300, -300);
                EngineLoop.RunFrame();
                // With the 800 by 800 frame, the cursor's -300 measured from the frame's corner at
                // -400 gives 100 on each axis.
                Assert.Equal(new Vector3(100, 100), knives[3].transform.localPosition);
                // Released away from its outline, the knife returns to the home slot read above.
                panel.ReleasePlanetSolved(knives[3]);
                Assert.Equal(home, knives[3].transform.localPosition);

                // Let go over the (first shown) outline, the knife is placed and its outline goes; the second completes.
                foreach (var knife in new[] { knives[0], knives[1] })
                {
                    panel.PickUpKnife(knife);
                    // The first outline still shown is the target, so each pass drops on a
                    // different outline.
                    var outline = outlines.First(o => o.gameObject.activeSelf);
                    cursor.gamepadCursor.position = outline.position;
                    EngineLoop.RunFrame();
                    panel.ReleasePlanetSolved(knife);
                    Assert.False(outline.gameObject.activeSelf);
                    Assert.Equal(outline.localPosition, knife.transform.localPosition);
                    // ReleaseKnife is called after each placement, so the second pass starts with
                    // no knife held.
                    panel.ReleaseKnife(knife);
                }
                // The exact dialog line is compared, so any change to that text fails this test.
                Assert.Equal("I think that knive is Green Beam", Main.M.Dialog.LastLine);
                Assert.True(task.IsComplete);
                Assert.True(round.IsCompleted);
                kit.NoErrors();
            }
            finally
            {
                PhotonNetwork.OfflineMode = false;
            }
        }

        /// <summary>
        /// The timings are checked on both sides, before 2 s and after it, so a meeting called too
        /// early or too late fails.
        /// </summary>
        [Fact]
        public void EmergencyButtonShowsReadyWithoutCooldownAndAPressCallsTheLocalPlayersMeetingTwoSecondsLaterThePanelClosed()
        {
            using var kit = new PanelKit();
            var game = kit.Keep(new GameObject("game")).AddComponent<GameManager>();
            Set(game, "lightningRod", kit.Add<ParticleSystem>("rod"));
            kit.Keep(new GameObject("handler")).AddComponent<GameHandler>();
            var player = kit.Keep(Frames.Inactive("player")).AddComponent<PlayerController>();
            player.id = "caller";
            player.IsLocal = true;
            // The player is registered in the static dictionary under its id and removed in
            // finally.
            PlayerController.PlayerControllers["caller"] = player;
            var net = kit.Keep(new GameObject("net")).AddComponent<NetGameManager>();
            string reporter = null;
            // reporter stays null until the meeting event fires, and then it holds the caller's
            // id.
            net.OnMeetingCalled += (who, body, sacrifice) => reporter = who;
            var emergency = kit.Keep(new GameObject("emergency panel")).AddComponent<EmergencyPanelHandler>();
            var animator = emergency.gameObject.AddComponent<Animator>();
            Set(emergency, "uiAnimator", animator);
            // With executeCondition set, OpenPanel sets Open to true, so the later false shows
            // that the press closed the panel.
            emergency.executeCondition = true;
            emergency.OpenPanel();
            Assert.True(animator.GetBool("Open"));
            var go = kit.Keep(Frames.Inactive("emergency button"));
            go.AddComponent<AudioSource>();
            var io = go.AddComponent<EmergencyButtonIO>();
            Set(io, "button", kit.Image("button", go.transform).gameObject);
            Set(io, "buttonImages", new[] { new Sprite(), new Sprite() });
            // Each of the six text fields gets its own text object, named after the field it
            // fills.
            foreach (var text in new[] { "coolDownText", "sabotageText", "readyInText", "readyText", "notReadyText", "leftText" })
                Set(io, text, kit.Text(text, go.transform));
            io.parentEmergencyButtonPanelHandler = emergency;
            // The object is activated only after every field is set, so the button starts up fully
            // wired.
            go.SetActive(true);

            try
            {
                // No cooldown left: the button shows it is ready.
                Frames.Wait(0.1f);
                Assert.Equal("Ready to Use!", ((TextMeshProUGUI)Get(io, "leftText")).text);
                Assert.True(((TextMeshProUGUI)Get(io, "readyText")).gameObject.activeSelf);

                // A press: the lightning strikes the rod, the panel closes 1.2 s on and the local player's meeting is
                // called at 2 s.
                io.ButtonPressed();
                Assert.Equal(1, io.GetPressedCount());
                Assert.True(GameManager.LightningRod.isPlaying);
                // At 1.5 s the panel has closed, which it does at 1.2 s, but the 2 s meeting has
                // not yet been called.
                Frames.Wait(1.5f);
                Assert.False(animator.GetBool("Open"));
                Assert.Null(reporter);
                // The extra 0.7 s brings the total to 2.2 s, past the 2 s meeting call.
                Frames.Wait(0.7f);
                Assert.Equal("caller", reporter);
                kit.NoErrors();
            }
            finally
            {
                PlayerController.PlayerControllers.Remove("caller");
            }
        }
        [Fact]
        public void OrganizeBoxesOpenedTheBoxesTakeTheManifestLabelsAndADropOnAnotherLabelsShelfChecksThePapersAndCompletes()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<OrganizeBoxes_IO>(out var go);
            // Local helper that adds a Text under a parent and sets its string.
            Text Label(string name, Transform parent, string text)
            {
                var label = kit.Add<Text>(name, parent);
                label.text = text;
                return label;
            }
            var boxes = Enumerable.Range(0, 4).Select(i =>
            {
                var box = kit.Rect("box" + i, go.transform).gameObject;
                box.AddComponent<DragDrop>().spriteHighlighted = new Sprite();
                Label("TextPlaceholder", box.transform, "");
                kit.Image("Background", box.transform);
                return box;
            }).ToArray();
            var papers = Enumerable.Range(0, 9).Select(i =>
            {
                var paper = kit.Image("paper" + i, go.transform);
                Label("label", paper.transform, "crate " + i);
                // Only paper 4 has a mismatch: its label says crate 4 while its box placeholder
                // says crate 5, which keeps the task open at opening.
                Label("TextPlaceholder", kit.Rect("Box", paper.transform), "crate " + (i == 4 ? 5 : i));
                return paper.gameObject;
            }).ToArray();
            var shelves = Enumerable.Range(0, 3).Select(i =>
            {
                var shelf = kit.Add<CanvasGroup>("Shelf_" + (i + 1), go.transform).gameObject;
                kit.Image("Background", shelf.transform).gameObject.AddComponent<DragDrop>();
                // Shelves i = 0 to 2 carry the labels manifest_02 to manifest_04.
                Label("label", shelf.transform, "manifest_0" + (i + 2));
                return shelf;
            }).ToArray();
            Set(panel, "boxes", boxes);
            Set(panel, "papers", papers);
            Set(panel, "shelves", shelves);
            Set(panel, "spritePaper", Enumerable.Range(0, 4).Select(i => new Sprite()).ToArray());
            Set(panel, "sfx", new[] { new AudioClip(), new AudioClip(), new AudioClip() });
            Set(panel, "gamepadCursor", kit.Cursor());
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();

            // Opened with a paper's label off its box's: not done; the boxes show the manifest labels at their home spots.
            Assert.False(task.IsComplete);
            // After opening, box 1's placeholder shows manifest_03 and the box sits at the
            // asserted spot.
            Assert.Equal("manifest_03", boxes[1].transform.Find("TextPlaceholder").GetComponent<Text>().text);
            Assert.Equal(new Vector3(3100.36f, 480.05f, 0), boxes[1].transform.position);
            Frames.Wait(0.5f);

            // A box dropped on its own label's shelf only sends the shelf off.
            panel.SetShelf(shelves[0]);
            panel.ReleaseBox(boxes[0]);
            Assert.Equal(new Vector3(3575, 3590, 0), shelves[0].transform.position);
            Assert.False(task.IsComplete);

            // Dropped on another label's shelf, the shelves come back, one fades and the papers are checked: all labels
            // matching their boxes complete the task.
            papers[4].transform.Find("Box/TextPlaceholder").GetComponent<Text>().text = "crate 4";
            panel.SetShelf(shelves[1]);
            panel.ReleaseBox(boxes[0]);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            Frames.Wait(0.1f);
            // After 0.1 s, two of the three shelves are at full alpha and the remaining one has
            // faded.
            Assert.Equal(2, shelves.Count(s => s.GetComponent<CanvasGroup>().alpha == 1f));
            kit.NoErrors();
        }
    }
}
