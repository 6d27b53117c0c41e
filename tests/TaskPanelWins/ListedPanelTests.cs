/*
 * Wins each panel on the list of those with no completion call by driving that panel's own code.
 * Each panel is built with PanelKit, its fields are set by name, and it is opened through a task
 * round. It is then played with clicks, pointer moves, held buttons, a gamepad stick or its public
 * handlers. Each test checks that a miss or a part-done move leaves the round open and that the
 * finishing move completes it. Waits are timed against the speeds and frame rates the test itself
 * gives the panel. ClickAt is also used by ImpliedWinTests.
 */
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using static Tests.TaskPanelWins.WinningMemberTests;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.TaskPanelWins
{
    /// <summary>Panels of the list of those with no completion call, won by the player's moves through their code.</summary>
    public class ListedPanelTests
    {
        /// <summary>A click of the mouse at the place.</summary>
        internal static void ClickAt(float x, float y) => HostRun.Click(new Rect(x, y, 1, 1));

        [Fact]
        public void BurnBodyTheBodyLetGoOffTheFurnaceComesBackOnItItBurnsAwayAndTheTaskIsDone()
        {
            using var kit = new PanelKit();
            // A main camera at z -10 is what ScreenToWorldPoint is called on to place the furnace.
            var camera = kit.Keep(new GameObject("camera") { tag = "MainCamera" }).AddComponent<Camera>();
            camera.transform.position = new Vector3(0, 0, -10);
            var panel = kit.Panel<BurnBody_IO>(out var go);
            var body = kit.Image("body", go.transform);
            // The furnace is a collider tagged UI_Burn at the world point under screen x 400, the
            // x the body is later moved to.
            var furnace = kit.Keep(new GameObject("furnace") { tag = "UI_Burn" });
            furnace.transform.position = camera.ScreenToWorldPoint(new Vector3(400, 0));
            furnace.AddComponent<BoxCollider2D>();
            Set(panel, "body", body);
            Set(panel, "furnaceFlame", go.AddComponent<Animator>());
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();

            // Let go beside the furnace, the body comes back whole; on it, it burns and fades away, then the task is done.
            body.rectTransform.position = new Vector3(-400, 0);
            // HitTarget is called as the drop handler would call it. At x -400 the body is away
            // from the furnace.
            panel.HitTarget();
            // Sent back, the body's anchoredPosition is zero and raycastTarget stays on, so it can
            // be grabbed again.
            Assert.Equal(Vector2.zero, body.rectTransform.anchoredPosition);
            Assert.True(body.raycastTarget);
            body.rectTransform.position = new Vector3(400, 0);
            panel.HitTarget();
            // On the furnace raycastTarget goes off, so the burning body cannot be grabbed.
            Assert.False(body.raycastTarget);
            // At 0.5 seconds the burn is still running; by 1.2 seconds in all, alpha is under 0.1
            // and the round is complete.
            Frames.Wait(0.5f);
            Assert.False(round.IsCompleted);
            Frames.Wait(0.7f);
            Assert.True(body.color.a < 0.1f);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void BurnBodyTheRightStickMovesTheBodyWithAGamepadPluggedInBeforeTheOpenAndAfterAReconnect()
        {
            using var kit = new PanelKit();
            // An XInput gamepad is added before the panel exists, so the first pass checks that
            // the panel finds a pad that was already plugged in.
            var pad = InputSystem.AddDevice("XInputController");
            try
            {
                // A short wait lets the input system register the new device before the panel is
                // built.
                Frames.Wait(0.05f);
                var panel = kit.Panel<BurnBody_IO>(out var go);
                ((RectTransform)go.transform).sizeDelta = new Vector2(800, 600);
                var body = kit.Image("body", go.transform);
                Set(panel, "body", body);
                Set(panel, "furnaceFlame", go.AddComponent<Animator>());
                Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
                kit.TaskFor(go).ToggleInteract();
                // The first pass uses the pad from before the open. The second removes it and adds
                // a new pad, so the panel must also respond to a device added after it opened.
                foreach (bool reconnect in new[] { false, true })
                {
                    if (reconnect)
                    {
                        InputSystem.RemoveDevice(pad);
                        Frames.Wait(0.05f);
                        pad = InputSystem.AddDevice("XInputController");
                        Frames.Wait(0.05f);
                    }
                    // The body is reset to the centre each pass, so the check of x over 100
                    // measures only that pass's movement.
                    body.rectTransform.anchoredPosition = Vector2.zero;
                    // The right stick is held fully right for 0.05 seconds and then centred.
                    InputQueue.Move("<Gamepad>/rightStick", new Vector2(1, 0));
                    Frames.Wait(0.05f);
                    InputQueue.Move("<Gamepad>/rightStick", Vector2.zero);
                    Frames.Wait(0.05f);
                    Assert.True(body.rectTransform.anchoredPosition.x > 100, "reconnect " + reconnect);
                }
            }
            finally { InputSystem.RemoveDevice(pad); }
            kit.NoErrors();
        }

        [Fact]
        public void ChargeReactorLetGoTheChargeDrainsHeldToTheFullTheReactorsPartIsDoneAndTheTaskWithIt()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<global::Prefabs.UI.Task_Panels.ChargeReactor_IO>(out var go);
            var slider = kit.Add<Slider>("slider", go.transform);
            Set(panel, "lever", kit.Image("lever", go.transform).gameObject);
            Set(panel, "slider", slider.gameObject);
            Set(panel, "sliderFill", kit.Image("fill", go.transform).gameObject);
            // chargeSpeed 1, the rate behind the one-second full charge described below.
            Set(panel, "chargeSpeed", 1f);
            Set(panel, "keyFrameRate", 12);
            // Twenty-five lever sprites played at keyFrameRate 12.
            Set(panel, "leverAnimation", Enumerable.Range(0, 25).Select(_ => Parts.Picture()).ToArray());
            // The shared compound task manager is set to one remaining part that is not complete,
            // so this reactor's part is the last one and finishing it completes the whole task.
            var parts = CompoundTaskManager.Get();
            parts.remainingTasks = 1;
            parts.taskComplete = false;
            var round = kit.TaskFor(go);
            round.ToggleInteract();

            // Held half a second, then let go: the charge drains back.
            panel.PullLeverDown();
            // Half a second of charge, then a second after letting go, brings the slider back to
            // 0.
            Frames.Wait(0.5f);
            panel.ReleaseLever();
            Frames.Wait(1f);
            Assert.Equal(0f, slider.value);
            Assert.False(round.IsCompleted);

            // Held a full second and more: charged full, the reactor's part (the task's last) is done, so is the task.
            panel.PullLeverDown();
            // 1.2 seconds held, more than the full second needed.
            Frames.Wait(1.2f);
            Assert.True(parts.taskComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void ClickerAClickBesideTheTargetCountsNothingEachClickOnItMovesItsLookOnAndTheLastOneWins()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<Clicker_IO>(out var go);
            var target = kit.Image("target", go.transform);
            var looks = Enumerable.Range(0, 3).Select(_ => Parts.Picture()).ToArray();
            // The target starts on its own sprite, apart from looks, so an unchanged sprite shows
            // that a click was not counted.
            var start = target.sprite = Parts.Picture();
            var clicker = new Clicker_IO.Clicker();
            // Three clicks complete. The states for 1 and 2 clicks show looks[1] and looks[2];
            // looks[0] is never shown.
            Set(clicker, "clicksCountToComplete", 3);
            Set(clicker, "triggersRectT", new[] { target.rectTransform });
            Set(clicker, "mainStateImage", target);
            Set(clicker, "mainStates", Enumerable.Range(1, 2).Select(n =>
            {
                var state = new Clicker_IO.Clicker.MainState { state = looks[n] };
                Set(state, "clickNumbersRequired", n);
                return state;
            }).ToList());
            Set(panel, "clickerModule", new System.Collections.Generic.List<Clicker_IO.Clicker> { clicker });
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            void Click(float x) => ClickAt(x, 0);

            // x 300 is off the target at the centre, so the sprite stays the start one.
            Click(300);
            Assert.Same(start, target.sprite);
            // Clicks at 0, 10 and -10 all land on the target: the first shows looks[1], the second
            // looks[2], and the third reaches 3 and wins.
            Click(0);
            Assert.Same(looks[1], target.sprite);
            Click(10);
            Assert.Same(looks[2], target.sprite);
            Assert.False(round.IsCompleted);
            Click(-10);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void CollectDishesEachDishLetGoOnTheTrayIsCollectedAndTheLastOneCompletesTheTask()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<CollectDishes>(out var go);
            var tray = kit.Rect("tray", go.transform);
            var drop = kit.Add<DropArea>("tray drop", go.transform);
            var groups = Enumerable.Range(0, 2).Select(i =>
            {
                // Each group is a component on an inactive GameObject. Its drag folder holds one
                // plate image, which is the dish picked up.
                var group = kit.Keep(Frames.Inactive("dishes " + i)).AddComponent<DishGroup>();
                group.dragFolder = kit.Rect("folder", go.transform).gameObject;
                kit.Image("plate", group.dragFolder.transform);
                return group;
            }).ToArray();
            Set(panel, "trayAnchor", tray);
            Set(panel, "dishes", groups);
            Set(panel, "dropArea", drop);
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            Set(panel, "sfx", kit.Add<SfxGroup>("sfx", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();

            // A dish held over the tray (its drop area meets the dish) goes onto it; the second one ends the task.
            foreach (var group in groups)
            {
                // The round is still open before each dish, so only the second dish completes it.
                Assert.False(round.IsCompleted);
                var dish = group.dragFolder.transform.GetChild(0).gameObject;
                // PickUpItem is called, and the dragging flag is set by name, as the drag handler
                // would do.
                panel.PickUpItem(dish);
                Set(panel, "dragging", true);
                EngineLoop.Run(2);
                // While dragged and not yet over the tray, the dish stays under its own folder.
                Assert.Same(group.dragFolder.transform, dish.transform.parent);
                // Setting isDetected marks the drop area as meeting the dish. By the time dragging
                // is cleared, the dish is under the tray.
                drop.isDetected = true;
                EngineLoop.Run(2);
                Set(panel, "dragging", false);
                Assert.Same(tray, dish.transform.parent);
            }
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }
        [Fact]
        public void DestroyVirusTheTargetFollowsThePointerAShotBesideAVirusMissesAndEachVirusShotIsDestroyedTheLastWins()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<DestroyVirus_IO>(out var go);
            // The virus prefab is a 60-square rect with a VirusHandler; the panel puts one in each
            // container.
            var prefab = kit.Keep(new GameObject("virus"));
            prefab.AddComponent<RectTransform>().sizeDelta = new Vector2(60, 60);
            prefab.AddComponent<VirusHandler>();
            var containers = new[] { -300f, 300f }.Select(x =>
            {
                var container = kit.Rect("container", go.transform);
                container.anchoredPosition = new Vector2(x, 0);
                return container.gameObject;
            }).ToArray();
            // The area is 1000 by 600 with padding 20, so the target's x stays within plus or
            // minus 500 less 20, that is 480.
            var area = kit.Rect("area", go.transform, 1000, 600);
            var target = kit.Image("target", go.transform);
            Set(panel, "lasers", new[] { kit.Image("laser", go.transform) });
            Set(panel, "target", target);
            Set(panel, "targetRect", target.rectTransform);
            Set(panel, "virusContainers", containers);
            Set(panel, "virusPrefab", prefab);
            Set(panel, "targetableArea", area);
            Set(panel, "padding", 20f);
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            void Shoot(float x, float y)
            {
                ClickAt(x, y);
                Frames.Wait(0.3f);
            }

            // The target keeps within the area less its padding.
            Point(700, 0);
            // Pointed at x 700, the target stops at x 480.
            Assert.Equal(new Vector3(480, 0), target.rectTransform.position);
            var viruses = containers.Select(c => c.GetComponentInChildren<VirusHandler>()).ToArray();
            // A shot at (0, 250), away from both containers at x -300 and 300, leaves both viruses
            // active.
            Shoot(0, 250);
            Assert.All(viruses, v => Assert.True(v.gameObject.activeSelf));
            foreach (var virus in viruses)
            {
                Assert.False(round.IsCompleted);
                // Each virus is shot at its own world position, and the 0.3-second wait gives the
                // shot time to land.
                Shoot(virus.transform.position.x, virus.transform.position.y);
                Assert.False(virus.gameObject.activeSelf);
            }
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void EatFoodTheForkOnTheFoodTakesABiteAQuarterSecondTheLastOneTellsTheTeacherAndCompletes()
        {
            using var kit = new PanelKit();
            // The Teacher in the scene is where the finished task is recorded, checked through its
            // TasksDone.
            var teacher = kit.Keep(new GameObject("teacher")).AddComponent<Teacher>();
            var panel = kit.Panel<EatFood>(out var go);
            var fork = kit.Image("fork", go.transform);
            // The fork starts at (300, 0), away from the food at the centre.
            fork.rectTransform.anchoredPosition = new Vector2(300, 0);
            var food = kit.Image("food", go.transform);
            var looks = Enumerable.Range(0, 3).Select(_ => Parts.Picture()).ToArray();
            food.sprite = looks[0];
            Set(panel, "fork", fork);
            Set(panel, "forkCollider", fork.gameObject.AddComponent<BoxCollider2D>());
            Set(panel, "forkSprites", new[] { Parts.Picture(), Parts.Picture() });
            Set(panel, "food", food.gameObject);
            Set(panel, "foodCollider", food.gameObject.AddComponent<BoxCollider2D>());
            Set(panel, "sprites", looks);
            Set(panel, "sfx", Enumerable.Range(0, 3).Select(_ => new AudioClip()).ToArray());
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();

            // Away from the food the fork takes nothing; on it, a bite a quarter second, the third the last.
            Frames.Wait(0.5f);
            // Half a second away from the food leaves its first look.
            Assert.Same(looks[0], food.sprite);
            fork.rectTransform.anchoredPosition = Vector2.zero;
            // Moved onto the food, two frames are enough for the first bite: looks[1].
            EngineLoop.Run(2);
            Assert.Same(looks[1], food.sprite);
            Assert.False(round.IsCompleted);
            // Another half second on the food covers the remaining bites at a quarter second each,
            // up to the third and last.
            Frames.Wait(0.5f);
            Assert.Contains(global::Objects.GameTask.TaskTypes.EatFood, teacher.Settings.TasksDone);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void FixResetEnginePowerTheLeverLetGoHalfwaySpringsBackHeldDownToItsLastFrameThePowerIsRestored()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<global::Prefabs.UI.Task_Panels.FixResetEnginePower_IO>(out var go);
            var lever = kit.Image("lever", go.transform);
            var frames = Enumerable.Range(0, 5).Select(_ => Parts.Picture()).ToArray();
            Set(panel, "lever", lever.gameObject);
            Set(panel, "leverAnimation", frames);
            Set(panel, "keyFrameRate", 6);
            Set(panel, "text", kit.Text("text", go.transform));
            Set(panel, "sfx", new[] { new AudioClip(), new AudioClip() });
            var round = kit.TaskFor(go);
            round.ToggleInteract();

            // A frame a tenth of a second: let go at the third, the lever springs back up.
            panel.PullLeverDown();
            // 0.25 seconds pulled reaches the third frame. Let go, 0.3 seconds later the lever
            // shows frames[0] again.
            Frames.Wait(0.25f);
            panel.ReleaseLever();
            Frames.Wait(0.3f);
            Assert.Same(frames[0], lever.sprite);
            Assert.False(round.IsCompleted);
            panel.PullLeverDown();
            // 0.6 seconds covers all five frames at a tenth of a second each, so the lever ends
            // fully down and the round completes.
            Frames.Wait(0.6f);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void MarkMapTheSpotsClickedInTheSlotsOrderAreJoinedAndTheLastCompletesAWrongSpotIsCrossedAndFails()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<global::Prefabs.UI.Task_Panels.Value_Modification.MarkMap_IO>(out var go);
            // Four 60-square spots at x -300, -100, 100 and 300, with one face per spot in the
            // same order.
            var spots = Enumerable.Range(0, 4).Select(i =>
            {
                var spot = kit.Rect("spot " + i, go.transform, 60, 60);
                spot.anchoredPosition = new Vector2(-300 + 200 * i, 0);
                return spot;
            }).ToArray();
            var faces = Enumerable.Range(0, 4).Select(_ => Parts.Picture()).ToArray();
            // Three slots: opening fills them with the faces of the route's three spots, in order.
            var slots = Enumerable.Range(0, 3).Select(i => kit.Image("slot " + i, go.transform)).ToArray();
            var cross = kit.Image("cross", go.transform);
            var lines = kit.Rect("lines", go.transform);
            Set(panel, "spotSprites", faces);
            Set(panel, "spotRectTransforms", spots);
            Set(panel, "slotImages", slots);
            Set(panel, "connectionDotPrefab", kit.Keep(new GameObject("dot", typeof(RectTransform))));
            Set(panel, "connectionLinePrefab", kit.Keep(new GameObject("line", typeof(RectTransform))));
            Set(panel, "connectionDotContainer", kit.Rect("dots", go.transform));
            Set(panel, "connectionLineContainer", lines);
            Set(panel, "crossImage", cross);
            // result stays null until OnComplete fires, then holds whether the round was won or
            // failed.
            bool? result = null;
            panel.OnComplete += won => result = won;
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            void Click(RectTransform spot) => ClickAt(spot.position.x, spot.position.y);
            // Maps each slot's face back to a spot index through faces.
            int[] Route() => slots.Select(s => System.Array.IndexOf(faces, s.sprite)).ToArray();

            // The first spot of the route, then one off it: crossed out, the task fails.
            var route = Route();
            // Only the route's first spot clicked: no outcome yet.
            Click(spots[route[0]]);
            Assert.Null(result);
            // The first spot not on the three-spot route. With four spots, at least one always
            // exists.
            Click(spots[Enumerable.Range(0, 4).First(i => !route.Contains(i))]);
            Assert.True(cross.enabled);
            Assert.False(result);

            // Opened again on a new route, its spots clicked in order are joined (a line between each two) and the last one wins.
            Frames.Wait(0.5f);
            // After half a second, closing and reopening starts a new route and clears the cross.
            round.ToggleInteract();
            round.ToggleInteract();
            Assert.False(cross.enabled);
            route = Route();
            foreach (int spot in route) Click(spots[spot]);
            // Three spots joined in order make exactly two lines.
            Assert.Equal(2, lines.childCount);
            Assert.True(result);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void PickCoinsEachCoinClickedShowsItsPickedFaceAndTheLastOnePickedWins()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<PickCoins>(out var go);
            var coins = Enumerable.Range(0, 3).Select(i =>
            {
                var coin = kit.Image("coin " + i, go.transform);
                // Each coin has one disabled child image, its picked face.
                kit.Image("picked", coin.transform).enabled = false;
                return coin.gameObject;
            }).ToArray();
            Set(panel, "coins", coins);
            var round = kit.TaskFor(go);
            round.ToggleInteract();

            foreach (var coin in coins)
            {
                Assert.False(round.IsCompleted);
                // ClickCoin, then 0.2 seconds, is enough for the coin's picked face to be enabled.
                panel.ClickCoin(coin);
                Frames.Wait(0.2f);
                Assert.True(coin.transform.GetChild(0).GetComponent<Image>().enabled);
            }
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void OpenJailDoorTheKeyCarriedBesideTheLockOpensNothingBroughtOntoItTheDoorOpens()
        {
            using var kit = new PanelKit();
            // A main camera at z -10, the same setup as the furnace test.
            kit.Keep(new GameObject("camera") { tag = "MainCamera" }).AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
            var panel = kit.Panel<OpenJailDoor>(out var go);
            var key = kit.Image("key", go.transform);
            // The key starts at (-300, 0), and the lock is at (300, 0).
            key.rectTransform.anchoredPosition = new Vector2(-300, 0);
            var keyhole = kit.Rect("lock", go.transform);
            keyhole.anchoredPosition = new Vector2(300, 0);
            Set(panel, "keyImage", key);
            Set(panel, "keyTrigger", keyhole);
            Set(panel, "sfx", kit.Add<SfxGroup>("sfx", go.transform));
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            EngineLoop.Run(2);
            // Points at x and moves the key there too, then runs two frames so the panel can
            // compare the key with the lock.
            void Carry(float x)
            {
                Point(x, 0);
                key.rectTransform.anchoredPosition = new Vector2(x, 0);
                EngineLoop.Run(2);
            }

            // GrabKey is called as the key's press handler would call it, before any carrying.
            panel.GrabKey();
            // x 0 is halfway to the lock and opens nothing.
            Carry(0);
            Assert.False(round.IsCompleted);
            Carry(300);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void TVRepairEachHeldAntennaTurnsWithThePointerThePictureClearsOnlyWithBothNearTheirAnglesAndThenTheTaskIsDone()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<global::Prefabs.UI.Task_Panels.TVRepair_IO>(out var go);
            var left = kit.Rect("left antenna", go.transform).gameObject;
            var right = kit.Rect("right antenna", go.transform).gameObject;
            var screen = kit.Image("screen", go.transform);
            var pictures = new[] { Parts.Picture(), Parts.Picture() };
            Set(panel, "antennaL", left);
            Set(panel, "antennaR", right);
            Set(panel, "noise", kit.Image("noise", go.transform).gameObject);
            Set(panel, "screenSprites", pictures);
            Set(panel, "screen", screen);
            Set(panel, "gamepadTaskHelper", kit.Keep(Frames.Inactive("gamepad")).AddComponent<GamepadTaskHelper>());
            Set(panel, "noiseAudio", kit.Add<AudioSource>("noise audio", go.transform));
            Set(panel, "newsAudio", kit.Add<AudioSource>("news audio", go.transform));
            // Target angles: 40 for the left antenna and -40 for the right one.
            Set(panel, "solutionL", 40f);
            Set(panel, "solutionR", -40f);
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            // Selects the antenna, sends one frame of sideways mouse delta of x, zeroes the delta,
            // then deselects. Each call turns only the antenna it is given.
            void Turn(GameObject antenna, float x)
            {
                panel.SelectAntenna(antenna);
                InputQueue.Move("<Mouse>/delta", new Vector2(x, 0));
                EngineLoop.Run(1);
                InputQueue.Move("<Mouse>/delta", Vector2.zero);
                EngineLoop.Run(1);
                panel.DeSelectAntenna();
            }

            // The right antenna turned near its angle, the left one far past its own: the picture stays noisy.
            Turn(left, 90);
            // The right antenna is turned by -30, toward its -40; the left was turned by 90, well
            // past its 40.
            Turn(right, -30);
            Assert.Same(pictures[0], screen.sprite);
            Assert.False(round.IsCompleted);
            // The left one brought back near its angle: the picture clears and the TV is repaired.
            Turn(left, -60);
            // A -60 turn on the left antenna alone, with the right one where it was, clears the
            // picture to its second sprite.
            Assert.Same(pictures[1], screen.sprite);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }
    }
}
