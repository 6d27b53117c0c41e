/*
 * Tests that drive each station task panel through a full play of its task. Each test builds the
 * panel's child objects in a disposable PanelKit and fills the panel's fields by name with Set. It
 * then opens the panel by toggling interaction on the round task that TaskFor returns. After that
 * it calls the panel's public handlers in the order a player would, advancing frames or time
 * between them. It asserts on both the panel's own Task and the round task. TaskManager.Instance,
 * NetworkTasks and PhotonNetwork are static and shared between tests, so the tests that change
 * them put them back.
 */
using System.Linq;
using Prefabs.UI.Task_Panels;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.Prefabs
{
    public class StationTaskPanelTests
    {
        [Fact]
        public void PowerEnginesAHeldSliderDrainsAReleasedOneRefillsAndDrainedToItsMarkItCompletesTheRoundsTask()
        {
            // The kit is disposed at the end of each test through using, so every object it made
            // or kept goes with it.
            using var kit = new PanelKit();
            // PowerEngines reads player input, so a task input object is kept alive for the whole
            // test, outside the panel.
            kit.Keep(Parts.TaskInput().gameObject);
            var panel = kit.Panel<PowerEngines_IO>(out var go);
            var board = kit.Rect("sliders", go.transform);
            // Each slider sits in a holder carrying DisableLastChild, with a charge marker added
            // after the slider so that the marker is the holder's last child.
            var sliders = Enumerable.Range(0, 3).Select(i =>
            {
                var holder = kit.Rect("holder" + i, board).gameObject;
                holder.AddComponent<DisableLastChild>();
                var slider = kit.Add<Slider>("slider", holder.transform);
                kit.Rect("charge marker", holder.transform);
                return slider;
            }).ToArray();
            var fills = Enumerable.Range(0, 3).Select(i => kit.Rect("fill area" + i, go.transform).gameObject).ToArray();
            foreach (var fill in fills) kit.Image("fill", fill.transform);
            Set(panel, "sliders", sliders);
            Set(panel, "sliderFillAreas", fills);
            Set(panel, "handles", Enumerable.Range(0, 3).Select(i => kit.Rect("handle" + i, go.transform).gameObject).ToArray());
            Set(panel, "targets", Enumerable.Range(0, 3).Select(i => kit.Rect("target" + i, go.transform).gameObject).ToArray());
            // All three ranges are set to 0.21, so every slider shares one mark, and the opening
            // test below does not fall back to player-count marks.
            Set(panel, "targetValueRange", new[] { 0.21f, 0.21f, 0.21f });
            Set(panel, "chargeSpeed", 0.01f);
            Set(panel, "gamepadTaskHelper", kit.Keep(Frames.Inactive("helper")).AddComponent<GamepadTaskHelper>());
            var round = kit.TaskFor(go);
            // The TaskBarClock goes on the panel's parent, next to the panel rather than on it.
            go.transform.parent.gameObject.AddComponent<TaskBarClock>();
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            EngineLoop.Run(1);
            // One frame after opening, the first slider is full and its fill image must already
            // carry this exact colour.
            Assert.Equal(1f, sliders[0].value);
            Assert.Equal((Color)new Color32(27, 153, 0, 255), fills[0].GetComponentInChildren<Image>().color);

            // Held, the slider drains a step a frame; let go, it charges back.
            panel.ChangeHolding(sliders[0].gameObject);
            EngineLoop.Run(10);
            float held = sliders[0].value;
            // Ten held frames must take the value from 1 to below 0.8, so the assert needs a drain
            // of more than 0.02 a frame.
            Assert.True(held < 0.8f);
            // ChangeHolding toggles the held state, so this second call on the same slider lets it
            // go.
            panel.ChangeHolding(sliders[0].gameObject);
            EngineLoop.Run(5);
            // Five released frames must leave the slider above the held value, so the charge
            // outruns anything left of the drain.
            Assert.True(sliders[0].value > held);
            // Being released, even part drained, must not complete the task.
            Assert.False(task.IsComplete);

            // Held down to its mark (0.05 above its range), the engine's power is set.
            panel.ChangeHolding(sliders[0].gameObject);
            // Forty held frames drain the slider from its partly refilled value down past its
            // mark.
            EngineLoop.Run(40);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            // The panel stays open for the rounds' bookkeeping and is inactive by two seconds
            // after completion.
            Frames.Wait(2f);
            Assert.False(go.activeSelf);
            kit.NoErrors();
        }

        [Fact]
        public void PowerEnginesOpenedWithNoMarksSetTakesThoseOfThePlayerCountAndStartsFull()
        {
            using var kit = new PanelKit();
            kit.Keep(Parts.TaskInput().gameObject);
            var panel = kit.Panel<PowerEngines_IO>(out var go);
            var holder = kit.Rect("holder", go.transform).gameObject;
            holder.AddComponent<DisableLastChild>();
            var slider = kit.Add<Slider>("slider", holder.transform);
            var fill = kit.Rect("fill area", go.transform).gameObject;
            kit.Image("fill", fill.transform);
            Set(panel, "sliders", new[] { slider });
            Set(panel, "sliderFillAreas", new[] { fill });
            Set(panel, "handles", new[] { kit.Rect("handle", go.transform).gameObject });
            Set(panel, "targets", new[] { kit.Rect("target", go.transform).gameObject });
            // An empty range array means no marks are set, which is the case this test opens.
            Set(panel, "targetValueRange", new float[0]);
            Set(panel, "gamepadTaskHelper", kit.Keep(Frames.Inactive("helper")).AddComponent<GamepadTaskHelper>());
            var round = kit.TaskFor(go);
            go.transform.parent.gameObject.AddComponent<TaskBarClock>();
            round.ToggleInteract();
            EngineLoop.Run(1);
            // With one slider and no set marks, opening must still leave the slider full and must
            // not throw.
            Assert.Equal(1f, slider.value);
            kit.NoErrors();
        }

        [Fact]
        public void CleanPoolBallsOnlyTheStainedBallWipesAndItsWipeCompletesTheRoundsTaskHalfASecondLater()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<CleanPoolBalls>(out var go);
            ((RectTransform)go.transform).sizeDelta = new Vector2(1920, 1080);
            var slots = Enumerable.Range(0, 6).Select(i =>
            {
                var slot = kit.Image("Stain Sprite " + i, go.transform);
                // Every slot starts inactive with a "stain" sprite, so the slot that opening
                // activates is told apart by its sprite name.
                slot.sprite = new Sprite { name = "stain" };
                slot.gameObject.SetActive(false);
                return slot.gameObject;
            }).ToList();
            var cloth = kit.Image("cloth", go.transform).gameObject;
            Set(panel, "cloth", cloth);
            Set(panel, "stainSlot", slots);
            Set(panel, "sprites", Enumerable.Range(0, 3).Select(i => new Sprite { name = "ball" + i }).ToList());
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            // Single throws unless exactly one slot is active, so opening must show one and only
            // one ball.
            var stained = slots.Single(s => s.activeSelf);
            // The shown slot's sprite is swapped for one of the three ball sprites.
            Assert.StartsWith("ball", stained.GetComponent<Image>().sprite.name);
            // This is the cloth's resting spot, and the release at the end must bring it back
            // here.
            Assert.Equal(new Vector3(694, -313), cloth.transform.localPosition);

            // A wipe on a clean ball does nothing.
            panel.PickUpCloth(cloth);
            panel.Wipe(slots.First(s => s != stained));
            // Waiting 0.6 s, longer than a stained wipe's delay, shows that no completion was left
            // pending by the clean wipe.
            Frames.Wait(0.6f);
            Assert.False(task.IsComplete);

            panel.Wipe(stained);
            // The stained ball turns black at once, while completion waits.
            Assert.Equal(Color.black, stained.GetComponent<Image>().color);
            Frames.Wait(0.3f);
            // At 0.3 s the task is still open, and by 0.6 s it is done, bracketing the half-second
            // delay.
            Assert.False(task.IsComplete);
            Frames.Wait(0.3f);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            // Releasing the mouse after completion still returns the cloth to its resting spot.
            panel.ReleaseMouseButton();
            Assert.Equal(new Vector3(694, -313), cloth.transform.localPosition);
            kit.NoErrors();
        }

        [Fact]
        public void GrabIDTheDraggedCardFollowsThePointerAndOnlyTheGooseOfThePlayersSideTakesItCompletingTheRoundsTask()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<GrabID_IO>(out var go);
            // Trigger contacts in 2D physics need a Rigidbody2D, and the card's collider, as a
            // child, attaches to this kinematic body on the panel.
            go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            var canvas = kit.Add<Canvas>("canvas");
            var anchor = kit.Rect("id anchor", go.transform);
            var card = kit.Image("id card", go.transform).gameObject;
            var box = card.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(50, 50);
            var goose = kit.Image("goose", go.transform).gameObject;
            // Each goose target is made outside the panel and placed at a world position, with a
            // 50 by 50 collider matching the card's.
            GameObject Goose(string name, float x)
            {
                var target = kit.Rect(name).gameObject;
                target.transform.position = new Vector3(x, 300);
                target.AddComponent<BoxCollider2D>().size = new Vector2(50, 50);
                return target;
            }
            // The black goose sits at x 200 and the plus goose at x 600, both at y 300.
            Goose("GooseBlack", 200);
            Goose("GoosePlus", 600);
            Set(panel, "canvas", canvas);
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            Set(panel, "goose", goose);
            Set(panel, "_IDCard", card);
            Set(panel, "_IDAnchor", anchor.gameObject);
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();

            panel.PickUpCard(card);
            // Picking the card up reparents it under the anchor before it moves.
            Assert.Same(anchor, card.transform.parent);
            InputQueue.Move("<Mouse>/position", new Vector2(200, 300));
            Frames.Wait(0.1f);
            // The card follows the pointer in world space, so after 0.1 s it sits exactly on the
            // black goose.
            Assert.Equal(new Vector3(200, 300), card.transform.position);
            // Overlapping the black goose leaves the task open.
            Assert.False(task.IsComplete);

            // Not sabotaging: the plus goose takes the card (the goose goes with it) and the panel closes.
            InputQueue.Move("<Mouse>/position", new Vector2(600, 300));
            Frames.Wait(0.1f);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            // The goose image is reparented under the card once the card is taken.
            Assert.Same(card.transform, goose.transform.parent);
            Frames.Wait(0.5f);
            // Half a second after completion, the panel is closed.
            Assert.False(go.activeSelf);
            kit.NoErrors();
        }

        [Fact]
        public void DrawBathTheTapRunsUntilItsTimeThenSteamsUpAndTheSteamedBathCompletesTheRoundsTask()
        {
            using var kit = new PanelKit();
            // DrawBath reads input, so the shared task input object is kept alive.
            kit.Keep(Parts.TaskInput().gameObject);
            var panel = kit.Panel<DrawBath_IO>(out var go);
            var water = kit.Add<Animator>("water", go.transform).gameObject;
            kit.Rect("stream 0", water.transform);
            kit.Rect("stream 1", water.transform);
            var steam = kit.Add<CanvasGroup>("steam", go.transform).gameObject;
            // The steam holds nineteen puff children.
            for (int i = 0; i < 19; i++) kit.Rect("puff" + i, steam.transform);
            var overlay = kit.Add<CanvasGroup>("overlay", go.transform);
            // The overlay starts fully clear, so its later alpha shows only the steam's build-up.
            overlay.alpha = 0f;
            var left = kit.Image("left knob", go.transform);
            var right = kit.Image("right knob", go.transform);
            var tub = kit.Rect("tub water", go.transform);
            Set(panel, "water", water);
            Set(panel, "steam", steam);
            Set(panel, "steamOverlay", overlay.gameObject);
            Set(panel, "leftKnob", left);
            Set(panel, "rightKnob", right);
            Set(panel, "tubWater", tub);
            // With two seconds to steam, one second of running is half the time.
            Set(panel, "timeToSteam", 2f);
            Set(panel, "_panelContentsParent", kit.Rect("contents", go.transform).gameObject);
            Set(panel, "gamepadTaskHelper", kit.Keep(Frames.Inactive("helper")).AddComponent<GamepadTaskHelper>());
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            // The water object stays hidden until the tap is turned on.
            Assert.False(water.activeSelf);

            // Turned on, the water runs and the knobs redden with the time left; turned off, it stops.
            panel.TurnWaterOn(true);
            Frames.Wait(1f);
            Assert.True(water.activeSelf);
            // While the water runs, the tub water's local position reads (-1, -1, -1), and it goes
            // back to zero once the water stops.
            Assert.Equal(new Vector3(-1, -1, -1), tub.localPosition);
            // After 1 s of the 2 s, the right knob's green channel must sit near half, between 0.4
            // and 0.6.
            Assert.InRange(right.color.g, 0.4f, 0.6f);
            // A second call with the same argument stops the water, as the asserts below show.
            panel.TurnWaterOn(true);
            Frames.Wait(0.1f);
            Assert.False(water.activeSelf);
            Assert.Equal(Vector3.zero, tub.localPosition);

            // Left on past its time, the bath steams up; the steam thick enough, the bath is drawn.
            panel.TurnWaterOn(false);
            Frames.Wait(2.1f);
            Assert.True(steam.activeSelf);
            // Once the bath steams up, the water object is hidden again.
            Assert.False(water.activeSelf);
            Assert.False(task.IsComplete);
            // The steam thickens slowly; the test waits 34 s for the overlay to reach half
            // opacity.
            Frames.Wait(34f);
            Assert.True(overlay.alpha >= 0.5f);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void ShowerDrainADraggedItemStaysInTheFrameOnlyDrainDropsPoofAndTheLastOneCompletesTheRoundsTask()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<ShowerDrain_IO>(out var go);
            var frame = kit.Rect("frame", go.transform, 600, 600);
            // The drain's collider starts disabled, and picking up an item must turn it on.
            var drain = kit.Rect("drain", go.transform).gameObject.AddComponent<BoxCollider2D>();
            drain.enabled = false;
            var items = Enumerable.Range(0, 2).Select(i =>
            {
                var item = kit.Image("hair" + i, frame).gameObject;
                item.AddComponent<BoxCollider2D>();
                // Only objects tagged Draindrop count when dropped; the soap is left untagged so
                // it can be checked against them.
                item.tag = "Draindrop";
                return item;
            }).ToArray();
            var soap = kit.Image("soap", frame).gameObject;
            soap.AddComponent<BoxCollider2D>();
            // The poof prefab is kept inactive; the CleanUp found on the dropped item shows that
            // an instance was placed under it.
            var poof = kit.Rect("poof");
            poof.gameObject.SetActive(false);
            Set(panel, "canvas", kit.Add<Canvas>("canvas"));
            Set(panel, "padding", 20f);
            Set(panel, "mainFrame", frame);
            Set(panel, "drain", drain.transform);
            Set(panel, "items", items);
            // The items array is given again as the anchors, so each item is its own anchor.
            Set(panel, "_itemAnchor", items);
            Set(panel, "poofPrefab", poof.gameObject);
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();

            // Picked up, the item grows, stops colliding and follows the pointer within the frame.
            panel.PickUpItem(soap);
            Assert.True(drain.enabled);
            Assert.False(soap.GetComponent<BoxCollider2D>().enabled);
            // The pointer goes far past the right edge at mid height, to test the clamp to the
            // 600-wide frame with 20 padding.
            InputQueue.Move("<Mouse>/position", new Vector2(5000, Screen.height / 2f));
            EngineLoop.Run(2);
            // However far right the pointer goes, the soap stops at x 240.
            Assert.Equal(240f, soap.transform.position.x);
            panel.HandleTask(soap);
            // Handing over the soap, which is not a drain drop, leaves it shown and resets its
            // scale to one.
            Assert.True(soap.activeSelf);
            Assert.Equal(Vector3.one, soap.transform.localScale);

            panel.PickUpItem(items[0]);
            panel.HandleTask(items[0]);
            Assert.False(items[0].activeSelf);
            // The item is inactive now, so the search must include inactive children to find its
            // CleanUp.
            Assert.Single(items[0].GetComponentsInChildren<CleanUp>(true));
            Assert.False(task.IsComplete);
            panel.PickUpItem(items[1]);
            panel.HandleTask(items[1]);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            // Completion is also recorded in the static NetworkTasks set.
            Assert.True(NetworkTasks.IsCompleted(NetworkTasks.ShowerDrain));
            EngineLoop.Run(2);
            Assert.False(go.activeSelf);

            // Opened again, the items are back.
            go.SetActive(true);
            Assert.True(items[0].activeSelf);
            // Reopening the panel brings the items back, with their colliders enabled.
            Assert.True(items[0].GetComponent<BoxCollider2D>().enabled);
            ((System.Collections.Generic.HashSet<string>)typeof(NetworkTasks).GetField("completed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Remove(NetworkTasks.ShowerDrain);
            kit.NoErrors();
        }

        [Fact]
        public void RecalculateTrajectoryEachPlanetInTurnDraggedOntoTheTargetIsPlacedAFarReleaseGoesHomeAndTheLastCompletesTheRoundsTask()
        {
            using var kit = new PanelKit();
            // The planet count is set on the shared manager before the panel is built, so this
            // round has three planets.
            TaskManager.Instance.RandomAmount = 3;
            var panel = kit.Panel<RecalculateTrajectory_IO>(out var go);
            var planets = Enumerable.Range(0, 3).Select(i =>
            {
                var planet = kit.Image("planet" + i, go.transform).gameObject;
                // Each planet carries a face child with AlwaysLookingAtPlayer.
                kit.Add<AlwaysLookingAtPlayer>("face", planet.transform);
                return planet;
            }).ToArray();
            var outlines = Enumerable.Range(0, 3).Select(i => kit.Image("outline" + i, go.transform)).ToArray();
            // Only outline 0 is moved off the origin, so placing planet 0 can be told apart by its
            // position.
            outlines[0].rectTransform.anchoredPosition = new Vector2(-200, 100);
            Set(panel, "_planets", planets);
            Set(panel, "_outlines", outlines.Select(o => o.gameObject).ToArray());
            // The panel gets two clips, named for dragging and placing.
            Set(panel, "sfx", new[] { new AudioClip { name = "drag" }, new AudioClip { name = "placed" } });
            Set(panel, "canvas", kit.Add<Canvas>("canvas"));
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            Set(panel, "gamepadCursor", kit.Cursor());
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();

            // Only the planet whose turn it is can be taken; its outline alone shows, green.
            panel.PickUpPlanet(planets[1]);
            panel.PickUpPlanet(planets[0]);
            Assert.Equal(Color.green, outlines[0].color);
            Assert.False(outlines[1].gameObject.activeSelf);
            EngineLoop.Run(1);
            // This release counts as placed: the turn moves on to planet 1 below, and outline 0 is
            // hidden.
            panel.ReleasePlanet(planets[0]);
            Assert.False(outlines[0].gameObject.activeSelf);
            EngineLoop.Run(1);
            // One frame later, planet 0 rests on outline 0's spot.
            Assert.Equal(new Vector3(-200, 100), planets[0].transform.position);

            // Held, a planet follows the pointer.
            panel.PickUpPlanet(planets[1]);
            InputQueue.Move("<Mouse>/position", new Vector2(300, 0));
            EngineLoop.Run(1);
            // A held planet takes the pointer's position as its anchored position.
            Assert.Equal(new Vector2(300, 0), ((RectTransform)planets[1].transform).anchoredPosition);

            // Let go far from the target, the planet goes home; taken onto it, it is placed.
            InputQueue.Move("<Mouse>/position", new Vector2(-200, 100));
            for (int i = 1; i < 3; i++)
            {
                ((RectTransform)planets[i].transform).anchoredPosition = new Vector2(300, 0);
                panel.ReleasePlanet(planets[i]);
                Assert.Equal(Vector2.zero, ((RectTransform)planets[i].transform).anchoredPosition);
                panel.PickUpPlanet(planets[i]);
                // The frame run after the pick moves the planet to the pointer, so the following
                // release places it.
                EngineLoop.Run(1);
                Assert.False(task.IsComplete);
                panel.ReleasePlanet(planets[i]);
            }
            // The third planet placed completes the task, matching the RandomAmount of three.
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void TempMeterHeldTheTemperatureClimbsAndInTheTutorialConfirmingTheTargetCompletesTheRoundsTaskAndClosesItsWindow()
        {
            using var kit = new PanelKit();
            // The scene object is kept and put in tutorial mode before the panel opens, so the
            // wrong-answer path below is the tutorial's.
            var scene = kit.Keep(new GameObject("scene")).AddComponent<SceneManager>();
            Set(scene, "tutorialMode", true);
            var panel = kit.Panel<TempMeter>(out var go);
            var target = kit.Text("target", go.transform);
            var shown = kit.Text("user temp", go.transform);
            var slider = kit.Add<Slider>("slider", go.transform);
            var confirm = kit.Add<Button>("confirm", go.transform);
            var buttons = new[] { kit.Image("up", go.transform), kit.Image("down", go.transform) };
            var sprites = new[] { new Sprite { name = "live" }, new Sprite { name = "locked" } };
            Set(panel, "targetTemp", target);
            Set(panel, "userTempDisplay", shown);
            Set(panel, "slider", slider);
            Set(panel, "confirmButton", confirm);
            Set(panel, "tempButtons", buttons);
            Set(panel, "buttonSprites", sprites);
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            // The goal and the player's starting temperature are random; they are read back by
            // name, with the goal between 29 and 38 and the start between 18 and 23.
            int goal = (int)Get(panel, "startTemp");
            int User() => (int)Get(panel, "userStartTemp");
            Assert.InRange(goal, 29, 38);
            Assert.InRange(User(), 18, 23);

            // A tap (let go within two ticks) steps it once.
            int start = User();
            panel.StartPressing(true);
            // Let go after two frames, the press counts as a single step of one.
            EngineLoop.Run(2);
            panel.StopPressing();
            Assert.Equal(start + 1, User());

            // Held, the temperature keeps climbing; let go, it stops. A wrong one confirmed does nothing in the tutorial.
            start = User();
            panel.StartPressing(true);
            Frames.Wait(0.5f);
            panel.StopPressing();
            Assert.True(User() > start + 1);
            // The shown text is the temperature followed by a space and the degree sign with C.
            Assert.Equal(User() + " \u00b0C", shown.text);
            // Half a second of climbing can land on the goal, so one more step keeps the confirmed
            // value wrong.
            if (User() == goal) { panel.StartPressing(true); panel.StopPressing(); }
            // Comfirm is the panel's own spelling of the confirm handler.
            panel.Comfirm();
            Assert.False(task.IsComplete);

            // A press let go in the same frame steps once, so these loops walk one degree at a
            // time to the goal.
            while (User() < goal) { panel.StartPressing(true); panel.StopPressing(); }
            while (User() > goal) { panel.StartPressing(false); panel.StopPressing(); }
            // The slider shows the same value as the temperature.
            Assert.Equal(goal, slider.value);
            panel.Comfirm();
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            Assert.False(confirm.interactable);
            // Right after confirming, the confirm button is locked and the up button shows the
            // locked sprite.
            Assert.Same(sprites[1], buttons[0].sprite);
            Frames.Wait(0.6f);
            Assert.True(confirm.interactable);
            // By 0.6 s the confirm button is usable again and the window that holds the panel is
            // closed.
            Assert.False(go.transform.parent.gameObject.activeSelf);
            kit.NoErrors();
        }

        [Fact]
        public void ReconfigureLifeSupportTheBoardShownFollowsTheTasksProgressAndCheckingItMarksEachSlotAndCompletesTheRoundsTask()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<ReconfigureLifeSupport_IO>(out var go);
            GameObject[] Objects(string name, int count, bool active) => Enumerable.Range(0, count).Select(i =>
            {
                var o = kit.Rect(name + i, go.transform).gameObject;
                o.SetActive(active);
                return o;
            }).ToArray();
            // All four boards and all six inputs start hidden, so whatever shows after opening was
            // chosen by the panel.
            var layouts = Objects("layout", 4, false);
            var inputs = Objects("input", 6, false);
            var starts = kit.Rect("chips", go.transform);
            var chips = Enumerable.Range(0, 3).Select(i => kit.Add<ChipHandler>("chip" + i, starts).gameObject).ToArray();
            // The only slot sits on the fourth board and stays empty, so checking can only mark it
            // wrong.
            var slot = kit.Add<InputPosHandler>("slot", layouts[3].transform);
            var check = kit.Rect("check", slot.transform).gameObject;
            var cross = kit.Rect("cross", slot.transform).gameObject;
            Set(slot, "checkMark", check);
            Set(slot, "crossMark", cross);
            Set(panel, "_solution", layouts);
            Set(panel, "_inputPos", inputs);
            Set(panel, "_startingPos", chips);
            Set(panel, "startingPosContainer", starts.gameObject);
            Set(panel, "_taskType", "LifeSupport");
            Set(panel, "sfx", Enumerable.Range(0, 4).Select(i => new AudioClip()).ToArray());
            Set(panel, "canvas", kit.Add<Canvas>("canvas"));
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            Set(panel, "gamepadCursor", kit.Cursor());
            // Progress is set before the panel opens, because opening reads it to pick the board.
            TaskManager.Instance.SetTaskProgress("LifeSupport", 0.5f);
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            EngineLoop.Run(1);

            // Part done (with the mouse), the fourth board shows, with the CPU, O2 up and OFF inputs.
            Assert.Equal(new[] { false, false, false, true }, layouts.Select(l => l.activeSelf));
            // At half progress, inputs 0, 1 and 5 must show on the fourth board.
            Assert.True(inputs[0].activeSelf && inputs[1].activeSelf && inputs[5].activeSelf);

            // Checked, each slot shows whether it holds the right chip, and the board is done.
            panel.CheckSolution();
            // The empty slot shows a cross and no check, yet the check still completes the board.
            Assert.True(cross.activeSelf);
            Assert.False(check.activeSelf);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            // It closes with no delay after the next fixed step (0.02 s), in the first or second frame as the fixed clock stands.
            for (int frame = 0; frame < 3 && go.activeSelf; frame++) EngineLoop.RunFrame();
            Assert.False(go.activeSelf);

            // The task done, the first board shows.
            TaskManager.Instance.SetTaskProgress("LifeSupport", 1f);
            go.SetActive(true);
            Assert.True(layouts[0].activeSelf);
            kit.NoErrors();
        }

        [Fact]
        public void SeedPacketsOnceEachPacketWasDroppedAMatchingDropCrossesAPacketOffAndTheThirdCompletesTheRoundsTask()
        {
            using var kit = new PanelKit();
            // Connecting and creating a room gives a local player with an actor number, which the
            // list below indexes by.
            Photon.Pun.PhotonNetwork.ConnectToRegion("eu");
            Photon.Pun.PhotonNetwork.CreateRoom("seeds");
            try
            {
                var panel = kit.Panel<SeedPacketsIO>(out var go);
                var sprites = Enumerable.Range(0, 3).Select(i => new Sprite { name = "seeds" + i }).ToArray();
                var listed = Enumerable.Range(0, 3).Select(i => kit.Image("listed" + i, go.transform)).ToArray();
                // The packets' names end in A, B and C, matching their drop targets, and they are
                // laid out along y -100 at x -200, -100 and 0.
                var packets = "ABC".Select((c, i) =>
                {
                    var packet = kit.Image("SeedPacketIO_Packet" + c, go.transform);
                    packet.rectTransform.anchoredPosition = new Vector2(-200 + 100 * i, -100);
                    packet.gameObject.AddComponent<CanvasGroup>();
                    packet.gameObject.AddComponent<ImageFade>();
                    packet.gameObject.AddComponent<SeedPacketIO>();
                    return packet.gameObject;
                }).ToArray();
                var targets = "ABC".Select(c => kit.Add<SeedTargetIO>("SeedDropTarget_" + c, go.transform).gameObject).ToArray();
                Set(panel, "canvas", kit.Add<Canvas>("canvas"));
                Set(panel, "mainFrame", kit.Rect("frame", go.transform, 800, 600));
                Set(panel, "listCount", 3);
                Set(panel, "listIterations", 3);
                Set(panel, "seedSprites", sprites);
                Set(panel, "seedImages", listed);
                Set(panel, "targetImages", Enumerable.Range(0, 3).Select(i => kit.Image("target image" + i, go.transform)).ToArray());
                Set(panel, "seedPods", packets);
                Set(panel, "dropTargets", targets);
                Set(panel, "gamepadCursor", kit.Cursor());
                var round = kit.TaskFor(go);
                round.ToggleInteract();
                var task = go.GetComponent<Task>();
                // The first listed image takes the sprite at the local player's actor number, so
                // the number must stay below three.
                Assert.Same(sprites[Photon.Pun.PhotonNetwork.LocalPlayer.ActorNumber], listed[0].sprite);
                // Opening leaves packet 0 at a zero anchored position, and a drop later sends it
                // back to its laid-out spot.
                Assert.Equal(Vector2.zero, ((RectTransform)packets[0].transform).anchoredPosition);

                // The target is set between the grab and the release, the order in which the panel
                // reads it.
                void Drop(int packet, int target)
                {
                    panel.GrabPacket(packets[packet]);
                    panel.SetActiveTarget(targets[target]);
                    panel.ReleasePacket(packets[packet]);
                }

                // Until each packet was dropped once, no match counts; the packet goes back home.
                Drop(0, 0);
                Drop(1, 1);
                // A matching drop before every packet has been dropped still sends the packet back
                // to (-200, -100), and nothing is crossed off.
                Assert.Equal(new Vector2(-200, -100), ((RectTransform)packets[0].transform).anchoredPosition);
                Assert.All(listed, l => Assert.True(l.gameObject.activeSelf));
                Drop(2, 2);
                // The third packet's first drop, on its own target, crosses off the first listed
                // entry.
                Assert.False(listed[0].gameObject.activeSelf);
                // Packet 0 dropped on target 1 does not match, so the second entry stays shown.
                Drop(0, 1);
                Assert.True(listed[1].gameObject.activeSelf);
                Drop(0, 0);
                Assert.False(listed[1].gameObject.activeSelf);
                Assert.False(task.IsComplete);
                Drop(1, 1);
                // The third matching drop after the warm-up completes the task, with three entries
                // listed.
                Assert.True(task.IsComplete);
                Assert.True(round.IsCompleted);
                kit.NoErrors();
            }
            finally
            {
                // Disconnecting in finally leaves the static network state out of a room even when
                // an assert fails.
                Photon.Pun.PhotonNetwork.Disconnect();
            }
        }
    }
}
