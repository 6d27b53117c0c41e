/*
 * Checks the station task panels one at a time. Each panel is built with PanelKit.Panel and has
 * its private fields filled by name through Set before its GameObject is switched on. A test
 * drives the panel through its public handlers (pick up, release, click, flip, spray), through
 * queued pointer or key input, or through time passing with EngineLoop.Run and Frames.Wait. It
 * then reads the outcome from the Task component on the same GameObject. Tests that change shared
 * state, such as TaskHandler.instance or the Photon connection, restore it in a finally block.
 * Most tests end with kit.NoErrors.
 */
using System.Linq;
using Managers.GameManagers;
using Prefabs.UI.Task_Panels;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.Prefabs
{
    public class StationPanelTests
    {
        /// <summary>
        /// Sprites are numbered from 0, so Sprites("lever", 12) gives lever0 to lever11. The tests
        /// compare sprite names to see which frame is shown.
        /// </summary>
        static Sprite[] Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();

        [Fact]
        public void ThrowTrashTheHeldTrashFollowsThePointerAndHittingTheCanCompletesTheTaskForGood()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<ThrowTrash_IO>(out var go);
            var trash = kit.Image("trash", go.transform).gameObject;
            var body = trash.AddComponent<Rigidbody2D>();
            var can = kit.Image("can", go.transform).gameObject;
            can.AddComponent<EdgeCollider2D>();
            var anchor = kit.Image("anchor", go.transform);
            // The trash should start on this anchor at (100, 200).
            anchor.transform.position = new Vector3(100, 200);
            Set(panel, "trash", trash);
            Set(panel, "trashcan", can);
            Set(panel, "trashcanBlack", kit.Image("can shade", go.transform).gameObject);
            Set(panel, "trashAnchor", anchor.gameObject);
            Set(panel, "targetAnchor", kit.Rect("target", go.transform).transform);
            Set(panel, "gamepadCursor", kit.Keep(Frames.Inactive("cursor")).AddComponent<GamepadCursor>());
            go.SetActive(true);
            EngineLoop.Run(1);
            // On opening, the trash takes the anchor's x and y with z 10, and its body is
            // Kinematic.
            Assert.Equal(new Vector3(100, 200, 10), trash.transform.position);
            Assert.Equal(RigidbodyType2D.Kinematic, body.bodyType);

            // Once picked up, the trash follows the mouse: after the pointer moves to (400, 300),
            // its x reads 400 two frames later.
            panel.PickUpTrash(trash);
            InputQueue.Move("<Mouse>/position", new Vector2(400, 300));
            EngineLoop.Run(2);
            Assert.Equal(400f, trash.transform.position.x);

            var task = go.GetComponent<Task>();
            // A hit completes the task at once and turns the body Static.
            panel.HitTarget();
            Assert.True(task.IsComplete);
            Assert.Equal(RigidbodyType2D.Static, body.bodyType);
            // After the panel is closed and reopened, the body is still Static. A second hit
            // raises Progress to 2.
            go.SetActive(false);
            go.SetActive(true);
            Assert.Equal(RigidbodyType2D.Static, body.bodyType);
            panel.HitTarget();
            Assert.Equal(2, task.Progress);
            kit.NoErrors();
        }

        [Fact]
        public void OpenCargoBayTheLeverPulledDownOpensTheDoorWhenTheBayMayOpenElseShowsTheWaitAndAnImpostorOpensItAtOnce()
        {
            using var kit = new PanelKit();
            // The cargo bay panel works with the GameManager's detectors manager, its cargo door
            // detector, and a door tagged CargoBayDoor. All of these are created before any panel.
            var game = kit.Keep(new GameObject("game")).AddComponent<GameManager>();
            game.detectorsManager = kit.Keep(new GameObject("detectors")).AddComponent<DetectorsManager>();
            game.detectorsManager.cargoDoorDetector = game.detectorsManager.gameObject.AddComponent<Detector>();
            var door = kit.Keep(new GameObject("cargo door") { tag = "CargoBayDoor" }).AddComponent<ShipDoorSetState>();

            // Builds a fresh panel on each call, switches it on, and only then passes mayOpen to
            // SetCargoBayDoorStatus.
            OpenCargoBay_IO Open(bool mayOpen, out GameObject go, out Image lever, out TMPro.TextMeshProUGUI text)
            {
                var panel = kit.Panel<OpenCargoBay_IO>(out go);
                lever = kit.Image("lever", go.transform);
                text = kit.Text("wait", go.transform);
                text.gameObject.SetActive(false);
                Set(panel, "lever", lever.gameObject);
                Set(panel, "led", kit.Image("led", go.transform).gameObject);
                Set(panel, "leverAnimation", Sprites("lever", 12));
                Set(panel, "ledSprite", Sprites("led", 12));
                Set(panel, "sfx", new[] { new AudioClip(), new AudioClip() });
                Set(panel, "text", text);
                go.SetActive(true);
                panel.SetCargoBayDoorStatus(mayOpen);
                return panel;
            }

            // Not yet open-able (the stage is clogged): pulled down, it shows the time left and stays undone.
            game.detectorsManager.cargoDoorDetector.setStageClogged();
            var shut = Open(false, out var shutGo, out var shutLever, out var wait);
            shut.PullLeverDown();
            Frames.Wait(0.5f);
            // A full pull shows the last lever frame, lever11. Instead of completing, the panel
            // shows the wait text.
            Assert.Equal("lever11", shutLever.sprite.name);
            Assert.True(wait.gameObject.activeSelf);
            Assert.False(shutGo.GetComponent<Task>().IsComplete);
            shut.ReleaseLever();
            // Releasing the lever resets it to lever0.
            Assert.Equal("lever0", shutLever.sprite.name);

            // Let go half way, the lever springs back.
            var bay = Open(true, out var go, out var lever, out _);
            bay.PullLeverDown();
            // Five frames is not a full pull, so the release springs the lever back to lever0 and
            // the task stays undone.
            EngineLoop.Run(5);
            bay.ReleaseLever();
            Assert.Equal("lever0", lever.sprite.name);
            Assert.False(go.GetComponent<Task>().IsComplete);

            bool opened = false;
            game.OnCargoBayDoorActionState += state => opened = state;
            bay.PullLeverDown();
            // The full pull takes between 0.3 s and 0.6 s. When it ends, the task completes and
            // OnCargoBayDoorActionState is raised with true. Right after that, the test expects
            // the tagged door to still read Closed and the detector to still be clogged.
            Frames.Wait(0.3f);
            Assert.False(go.GetComponent<Task>().IsComplete);
            Frames.Wait(0.3f);
            Assert.True(go.GetComponent<Task>().IsComplete);
            Assert.True(opened);
            Assert.Equal(DoorStates.Closed, door.State);
            Assert.True(game.detectorsManager.cargoDoorDetector.IsClogged);

            // With the local player set as Imposter, a new panel completes the moment it opens,
            // even with mayOpen false, and shows lever10.
            game.localPlayerMainRole = Data.Enums.Role.Imposter;
            Open(false, out var impostorGo, out var impostorLever, out _);
            Assert.True(impostorGo.GetComponent<Task>().IsComplete);
            Assert.Equal("lever10", impostorLever.sprite.name);
            kit.NoErrors();
        }

        [Fact]
        public void MedicalReportAClickSignsTheReportOnceAndAReopenedSignedReportStaysAsItIs()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<MedicalReport>(out var go);
            // CanvasGroups are added so the test can read the sign's and the buttons' alpha.
            var sign = kit.Rect("sign", go.transform).gameObject.AddComponent<CanvasGroup>();
            var buttons = kit.Rect("buttons", go.transform).gameObject.AddComponent<CanvasGroup>();
            Set(panel, "sign", sign.gameObject);
            Set(panel, "buttonsParent", buttons.gameObject);
            go.SetActive(true);
            // Within 0.4 s of opening, the sign is fully shown and the buttons are hidden.
            Frames.Wait(0.4f);
            Assert.Equal(1f, sign.alpha);
            Assert.Equal(0f, buttons.alpha);

            // A click completes the task at once. Within 0.4 s the sign fades out and the buttons
            // fade in.
            panel.Clicked();
            Assert.True(go.GetComponent<Task>().IsComplete);
            Frames.Wait(0.4f);
            Assert.Equal(0f, sign.alpha);
            Assert.Equal(1f, buttons.alpha);

            // After the panel is reopened, a second click leaves it as it was: sign hidden,
            // buttons shown.
            go.SetActive(false);
            go.SetActive(true);
            panel.Clicked();
            Frames.Wait(0.4f);
            Assert.Equal(0f, sign.alpha);
            Assert.Equal(1f, buttons.alpha);
            kit.NoErrors();
        }
    

        [Fact]
        public void WaterCoolerTheHeldPlugStaysWithinReachAndPluggedInASocketItWiresTheCoolerAndCompletesTheTask()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<WaterCooler_IO>(out var go);
            var plug = kit.Image("plug", go.transform).gameObject;
            var cord = kit.Image("cord", go.transform).gameObject;
            var lower = kit.Image("lower socket", go.transform).gameObject;
            Set(panel, "plug", plug);
            Set(panel, "cord", cord);
            Set(panel, "lowerSocket", lower);
            Set(panel, "upperSocket", kit.Image("upper socket", go.transform).gameObject);
            // A 400 by 400 frame gives a reach of 400 / 2 + 50 = 250 from the cooler.
            Set(panel, "mainFrame", kit.Rect("frame", go.transform, 400, 400));
            Set(panel, "gamepadCursor", kit.Cursor());
            go.SetActive(true);
            // The cord is hidden until the plug is in a socket.
            Assert.False(cord.activeSelf);

            // Held, the plug follows the pointer but no farther than half the frame plus 50 from the cooler (at 0, 0).
            panel.PickUpPlug(plug);
            InputQueue.Move("<Mouse>/position", new Vector2(100, 0));
            EngineLoop.Run(2);
            Assert.Equal(new Vector3(100, 0), plug.transform.position);
            InputQueue.Move("<Mouse>/position", new Vector2(0, 1000));
            EngineLoop.Run(2);
            // The pointer at (0, 1000) is 1000 away from the cooler. The plug stops at the 250
            // limit in the same direction, giving (0, 250).
            Assert.Equal(new Vector3(0, 250), plug.transform.position);

            // Let go over no socket, it goes back; over one, it is plugged in.
            panel.ReleasePlug();
            EngineLoop.Run(1);
            // Released over no socket, the plug turns back to -90 degrees. DeltaAngle maps the
            // stored Euler angle into the -180 to 180 range before the three-decimal compare.
            Assert.Equal(-90f, Mathf.DeltaAngle(0, plug.transform.localEulerAngles.z), 3);
            Assert.False(go.GetComponent<Task>().IsComplete);
            panel.PickUpPlug(plug);
            InputQueue.Move("<Mouse>/position", new Vector2(100, 0));
            EngineLoop.Run(2);
            // SetSocket marks the lower socket as the one under the plug before it is released.
            panel.SetSocket(lower);
            panel.ReleasePlug();
            EngineLoop.Run(1);
            Assert.True(cord.activeSelf);
            Assert.Equal(new Vector3(100, 0), plug.transform.position);
            // Plugged in, the plug stays where it was released, takes a set rotation, shows the
            // cord and completes the task.
            Assert.Equal(158.5f, plug.transform.localEulerAngles.z, 3);
            Assert.True(go.GetComponent<Task>().IsComplete);
            // Within 0.4 s of completing, the panel switches itself off.
            Frames.Wait(0.4f);
            Assert.False(go.activeSelf);
            kit.NoErrors();
        }
    

        [Fact]
        public void WaterPlantsOpenedTheFirstTimeTheSprayedPlantCompletesTheTask()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<WaterPlants_IO>(out var go);
            var bottle = kit.Image("bottle", go.transform).gameObject;
            bottle.AddComponent<Animator>();
            var plant = kit.Image("plant", go.transform).gameObject;
            var target = kit.Rect("dirt", go.transform).gameObject;
            Set(panel, "bottle", bottle);
            Set(panel, "handle", kit.Rect("handle", go.transform).gameObject);
            Set(panel, "plantObjects", new[] { plant });
            Set(panel, "finishedPlantSprites", Sprites("healed", 1));
            Set(panel, "startPlantSprites", Sprites("dry", 1));
            Set(panel, "targets", new[] { target });
            Set(panel, "mainFrame", kit.Rect("frame", go.transform, 400, 400));
            Set(panel, "gamepadCursor", kit.Cursor());
            // For this test the shared TaskHandler gets plant index 0 in plantsNotNeedingWater and
            // a totalPlantsNeedingWater of 1. The finally block resets them to an empty array and
            // zero whether or not the asserts pass.
            TaskHandler.instance.plantsNotNeedingWater = new[] { 0 };
            TaskHandler.instance.totalPlantsNeedingWater = 1;
            try
            {
                go.SetActive(true);
                // With the single target set as active, one Spray completes the task, all within
                // the opening frame.
                panel.SetActiveTarget(target);
                panel.Spray();
                Assert.True(go.GetComponent<Task>().IsComplete);
                kit.NoErrors();
            }
            finally
            {
                TaskHandler.instance.plantsNotNeedingWater = new int[0];
                TaskHandler.instance.totalPlantsNeedingWater = 0;
            }
        }
    

        [Fact]
        public void ShootDuckClosedAndOpenedAgainTheTurretStillShoots()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<ShootDuck_IO>(out var go);
            // The panel is parented under a TaskLauncher before it is switched on.
            go.transform.SetParent(kit.Add<Systems.Tasks_Management.TaskLauncher>("launcher").transform, false);
            var turret = kit.Image("turret", go.transform).gameObject;
            turret.AddComponent<Animator>();
            Set(panel, "turret", turret);
            // There are no targets, so the test only checks shooting, not hits.
            Set(panel, "targetsToKill", new GameObject[0]);
            Set(panel, "sfx", new[] { new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip() });
            Set(panel, "gamepadTaskHelper", kit.Helper());
            go.SetActive(true);
            EngineLoop.Run(1);
            // Shoots once, then closes the panel for a frame and reopens it. Shooting again must
            // log no errors.
            panel.ShootLasers();

            go.SetActive(false);
            EngineLoop.Run(1);
            go.SetActive(true);
            panel.ShootLasers();
            // This uses Unity's overloaded != on objects, so a destroyed turret would count as
            // null here.
            Assert.True(turret != null);
            kit.NoErrors();
        }
    

        [Fact]
        public void ScanIDCardAScanReadingNoTargetFailsThreeFailuresLockTheScannerAndAMatchingReadingCompletesTheTask()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<ScanIDCard_IO>(out var go);
            // The panel gets a Canvas whose worldCamera is a new camera.
            go.AddComponent<Canvas>().worldCamera = kit.Keep(new GameObject("ui camera")).AddComponent<Camera>();
            var goose = kit.Image("goose", go.transform).gameObject;
            goose.AddComponent<Animator>();
            var scanner = goose.AddComponent<RandomScanner>();
            // Seven rects each hold a CheckScannerNum. The scanner's raycastTargets are those
            // rects, reached as each number's parent.
            CheckScannerNum[] numbers = Enumerable.Range(0, 7).Select(i => kit.Add<CheckScannerNum>("number", kit.Rect("target" + i, go.transform))).ToArray();
            scanner.raycastTargets = numbers.Select(n => n.transform.parent.gameObject).ToArray();
            var card = kit.Image("card", go.transform).gameObject;
            var labs = Enumerable.Range(0, 4).Select(i => kit.Add<Text>("lab" + i, go.transform)).ToArray();
            var led = kit.Image("led", go.transform);
            Set(panel, "card", card);
            Set(panel, "goose", goose);
            Set(panel, "cardAnchor", kit.Rect("anchor", go.transform).gameObject);
            Set(panel, "led", led.gameObject);
            Set(panel, "ledSprites", Sprites("led", 2));
            Set(panel, "labs", labs);
            Set(panel, "sfx", new[] { new AudioClip(), new AudioClip(), new AudioClip() });
            Set(panel, "resultUI", kit.Add<ResultUI>("result", go.transform));
            Set(panel, "gamepadCursor", kit.Cursor());
            go.SetActive(true);
            panel.PickUpCard(card);

            // No target holds a number the scanner can read (it reads -1 to 2, or 6 to 8 on every other scan from the 5th).
            foreach (var n in numbers) n.targetNo = 99;
            // Three failed checks in a row, all on the same frame. None of the first three labs
            // shows -1, the text all four show after a success.
            for (int scan = 0; scan < 3; scan++) panel.CheckCard(card);
            Assert.All(labs.Take(3), lab => Assert.NotEqual("-1", lab.text));
            EngineLoop.Run(1);
            // One frame later canBeChecked is false, so the scanner is locked.
            Assert.False((bool)Get(panel, "canBeChecked"));
            // Targets 0 to 3 now hold -1 to 2, and targets 4 to 6 hold 6 to 8 (index 5 gives 7). A
            // check while the scanner is locked still leaves the task undone.
            foreach (var (n, i) in numbers.Select((n, i) => (n, i))) n.targetNo = i < 4 ? i - 1 : i + 2;
            panel.CheckCard(card);
            Assert.False(go.GetComponent<Task>().IsComplete);

            // After 3.6 s the lock has ended. The next check matches, completes the task, hides
            // the card and sets every lab to -1.
            Frames.Wait(3.6f);
            panel.CheckCard(card);
            Assert.True(go.GetComponent<Task>().IsComplete);
            Assert.False(card.activeSelf);
            Assert.All(labs, lab => Assert.Equal("-1", lab.text));
            kit.NoErrors();
        }
    

        [Fact]
        public void FixLightsEachFlipTogglesItsBreakerAndAllBreakersDownCompleteTheTask()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<FixLights_IO>(out var go);
            var box = kit.Rect("breakers", go.transform);
            var breakers = Enumerable.Range(0, 4).Select(i => kit.Rect("breaker" + i, box).gameObject).ToArray();
            var switches = breakers.Select(b => kit.Image("switch", b.transform)).ToArray();
            // The sprites come in pairs: index 2i is switch{i}_down and 2i + 1 is switch{i}_up, so
            // index 5 is switch2_up.
            var sprites = Enumerable.Range(0, 8).Select(i => new Sprite { name = "switch" + i / 2 + (i % 2 == 0 ? "_down" : "_up") }).ToArray();
            Set(panel, "breakers", breakers);
            Set(panel, "switchSprites", sprites);
            go.SetActive(true);
            // After opening, every switch is given its up sprite.
            for (int i = 0; i < 4; i++) switches[i].sprite = sprites[2 * i + 1];
            var task = go.GetComponent<Task>();

            // The first flip of breaker 2 shows its down sprite (index 4) with no rotation.
            panel.FlipSwitch(breakers[2]);
            Assert.Same(sprites[4], switches[2].sprite);
            Assert.Equal(Quaternion.identity, breakers[2].transform.localRotation);
            // A second flip brings back the up sprite (index 5), turned 180 degrees about x.
            panel.FlipSwitch(breakers[2]);
            Assert.Same(sprites[5], switches[2].sprite);
            Assert.Equal(Quaternion.Euler(180, 0, 0), breakers[2].transform.localRotation);
            // Breakers 0 to 2 now flip down. Breaker 3 is still up, so the task is not done until
            // it flips too.
            foreach (int i in new[] { 0, 1, 2 }) panel.FlipSwitch(breakers[i]);
            Assert.False(task.IsComplete);
            panel.FlipSwitch(breakers[3]);
            Assert.True(task.IsComplete);
            kit.NoErrors();
        }

        [Fact]
        public void ReactorStatusCheckTheThirdCheckedBoxCompletesTheTaskAndClosesThePanelAfterItsDelay()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<ReactorStatusCheck>(out var go);
            var boxes = Enumerable.Range(0, 3).Select(i => kit.Image("box" + i, go.transform)).ToArray();
            Set(panel, "boxes", boxes);
            Set(panel, "fadeIn", go.AddComponent<Animator>());
            go.SetActive(true);
            // On opening, no box accepts raycasts.
            Assert.All(boxes, b => Assert.False(b.raycastTarget));

            // Boxes can be clicked in any order. After two clicks, box 2's alpha has changed and
            // the task is still open.
            panel.Clicked(0);
            panel.Clicked(2);
            Assert.Equal(0.3764706f, boxes[2].color.a, 5);
            Assert.False(go.GetComponent<Task>().IsComplete);
            panel.Clicked(1);
            Assert.True(go.GetComponent<Task>().IsComplete);
            // After the third box, the panel stays up for at least 1 s and closes itself by 1.7 s.
            Frames.Wait(1f);
            Assert.True(go.activeSelf);
            Frames.Wait(0.7f);
            Assert.False(go.activeSelf);
            kit.NoErrors();
        }
    

        [Fact]
        public void SabotageKeypadTakesSixDigitsDeletesTheLastAndEnterChecksTheCodeThenTheTaskEnds()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<SabotageIO>(out var go);
            var display = kit.Text("display", go.transform);
            var target = kit.Text("target", go.transform);
            var arm = kit.Image("goose arm", go.transform);
            var armAnimator = arm.gameObject.AddComponent<Animator>();
            Set(panel, "displayCodeText", display);
            Set(panel, "targetCodeText", target);
            // The field name numberss is used as it stands.
            Set(panel, "numberss", kit.Rect("numbers", go.transform).gameObject);
            Set(panel, "gooseArm", arm);
            Set(panel, "sfx", new[] { new AudioClip(), new AudioClip(), new AudioClip() });
            // A child Button and an EventSystem are added so the test can check, after Enter, that
            // the keys stop being interactable.
            kit.Add<Button>("key", go.transform);
            kit.Keep(new GameObject("events")).AddComponent<UnityEngine.EventSystems.EventSystem>();
            go.SetActive(true);
            string code = target.text;
            // The target code is six digits with no leading zero.
            Assert.Matches("^[1-9][0-9]{5}$", code);

            // A 9 followed by two X presses ends with an empty display: the first X removes the 9
            // and the second finds nothing to remove.
            panel.OnNumberClick("9");
            panel.OnNumberClick("X");
            panel.OnNumberClick("X");
            Assert.Equal("", display.text);
            // The code is typed with an extra 7 after it. The display keeps only the six code
            // digits, so input past six is dropped.
            foreach (char digit in code + "7") panel.OnNumberClick(digit.ToString());
            Assert.Equal(code, display.text);
            // Enter sets the arm animator's Check bool and disables the key. The task completes
            // within 0.3 s.
            panel.OnNumberClick("E");
            Assert.True(armAnimator.GetBool("Check"));
            Assert.False(go.GetComponentInChildren<Button>().interactable);
            Assert.False(go.GetComponent<Task>().IsComplete);
            Frames.Wait(0.3f);
            Assert.True(go.GetComponent<Task>().IsComplete);
            kit.NoErrors();
        }

        [Fact]
        public void SendSignalCountsDownBeforeTheSignalGoesAndOnlyAfterItIsTheTaskDone()
        {
            using var kit = new PanelKit();
            // The panel is built inside a Photon room. The finally block disconnects even if an
            // assert fails.
            Photon.Pun.PhotonNetwork.ConnectToRegion("eu");
            Photon.Pun.PhotonNetwork.CreateRoom("signal");
            try
            {
                var panel = kit.Panel<SendSignal_IO>(out var go);
                go.AddComponent<Image>();
                var text = kit.Text("countdown", go.transform);
                var button = kit.Add<Button>("send", go.transform);
                var signal = kit.Image("signal", go.transform);
                signal.gameObject.AddComponent<Animator>();
                signal.gameObject.SetActive(false);
                Set(panel, "_slider", kit.Add<Slider>("slider", go.transform));
                Set(panel, "_button", button.gameObject);
                Set(panel, "_signal", signal.gameObject);
                Set(panel, "text", text);
                Set(panel, "miscSprites", Sprites("player", 10));
                go.SetActive(true);
                var task = go.GetComponent<Task>();

                // The count starts 1.5 s in and drops each second.
                Frames.Wait(1.2f);
                // Matching the digit between > and < ties the check to the number set between
                // markup tags, not to a 3 anywhere in the text.
                Assert.Contains(">3<", text.text);
                Frames.Wait(1.5f);
                Assert.Contains(">2<", text.text);
                // Sending shows the signal and disables the button, but the task stays open.
                panel.SendingSignal();
                Assert.True(signal.gameObject.activeSelf);
                Assert.False(button.interactable);
                Assert.False(task.IsComplete);
                // The count reaches 0 within 2 s; the task completes within a further second.
                Frames.Wait(2f);
                Assert.Contains(">0<", text.text);
                Assert.False(task.IsComplete);
                Frames.Wait(1f);
                Assert.True(task.IsComplete);
                kit.NoErrors();
            }
            finally
            {
                Photon.Pun.PhotonNetwork.Disconnect();
            }
        }
    

        [Fact]
        public void InventoryCheckAWrongItemRedealsTheShelfAndCrossingThreeOfTheNotedItemCompletesTheTask()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<InventoryCheck>(out var go);
            // Six note images, named NoteSymbol (10) to NoteSymbol (15).
            var notes = Enumerable.Range(10, 6).Select(i => kit.Image("NoteSymbol (" + i + ")", go.transform).gameObject).ToList();
            // 40 item buttons, each with an Image, are shelved from 15 item sprites.
            var buttons = Enumerable.Range(0, 40).Select(i => kit.Add<Button>("item" + i, go.transform)).ToList();
            buttons.ForEach(b => b.gameObject.AddComponent<Image>());
            var cross = kit.Rect("cross", go.transform);
            for (int i = 0; i < 3; i++) kit.Rect("mark" + i, cross);
            Set(panel, "sprites", Sprites("item", 15).ToList());
            Set(panel, "noteSymbols", notes);
            Set(panel, "buttons", buttons.Select(b => b.gameObject).ToList());
            Set(panel, "animatorCross", cross.gameObject.AddComponent<Animator>());
            Set(panel, "animatorX", kit.Add<Animator>("x", go.transform));
            Set(panel, "audioClipCross", new[] { new AudioClip() });
            Set(panel, "gamepadTaskHelper", kit.Keep(Frames.Inactive("helper")).AddComponent<GamepadTaskHelper>());
            Set(panel, "_panelContentsParent", kit.Rect("contents", go.transform).gameObject);
            go.SetActive(true);
            var task = go.GetComponent<Task>();
            // The noted sprite is read from NoteSymbol (14) after opening.
            Sprite noted = notes.Single(n => n.name == "NoteSymbol (14)").GetComponent<Image>().sprite;
            // Recomputed on every call, because each redeal changes which buttons show the noted
            // sprite.
            Button[] Noted() => buttons.Where(b => b.GetComponent<Image>().sprite == noted).ToArray();

            // A wrong pick deals the shelf again half a second later; deal until three of the noted item lie there.
            for (int deal = 0; deal < 50 && Noted().Length < 3; deal++)
            {
                // Clicks the first button not showing the noted sprite, which counts as a wrong
                // pick. The loop stops after 50 deals at most.
                panel.OnClick(buttons.First(b => b.GetComponent<Image>().sprite != noted).gameObject);
                Frames.Wait(0.55f);
            }
            // Takes the first three buttons showing the noted sprite.
            var found = Noted().Take(3).ToArray();
            panel.OnClick(found[0].gameObject);
            panel.OnClick(found[1].gameObject);
            // A crossed button stops being interactable. Two crosses leave the task open, and the
            // third completes it.
            Assert.False(found[0].interactable);
            Assert.False(task.IsComplete);
            panel.OnClick(found[2].gameObject);
            Assert.True(task.IsComplete);
            kit.NoErrors();
        }
    }
}
