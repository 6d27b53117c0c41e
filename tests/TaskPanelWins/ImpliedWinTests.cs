/*
 * Wins each listed task panel through the player's input. A PanelKit builds the panel's GameObject
 * with its child images and rects, and Set fills the panel's private fields by name. TaskFor then
 * wraps the GameObject in a task round, and ToggleInteract opens it. Pointer moves go through
 * Point, button and key presses through InputQueue, and EngineLoop.Run or Frames.Wait advance the
 * engine so the panel's own update code sees them. Where a UI event would call a panel handler
 * (GrabSupply, PointerDown, PickIngredient), the test calls it directly after the press. Each test
 * first checks that a near miss leaves the round open, then that the winning move completes it,
 * and ends with kit.NoErrors.
 */
using System;
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using static Tests.TaskPanelWins.WinningMemberTests;

namespace Tests.TaskPanelWins
{
    /// <summary>The listed panels whose win their names, fields and neighbours imply, won by the player's moves.</summary>
    public class ImpliedWinTests
    {
        /// <summary>The left button pressed (and held) at the place.</summary>
        static void PressAt(float x, float y)
        {
            Point(x, y);
            InputQueue.Press("<Mouse>/leftButton");
            // Two frames give the queued press time to reach the panel before the caller's next
            // step reads or moves anything.
            EngineLoop.Run(2);
        }

        /// <summary>
        /// Releases the button held since PressAt and runs two frames so the panel sees the
        /// release; each PressAt in these tests is paired with one LetGo.
        /// </summary>
        static void LetGo()
        {
            InputQueue.Release("<Mouse>/leftButton");
            EngineLoop.Run(2);
        }

        /// <summary>A value of a private nested type of the panel, its fields set.</summary>
        static object Nested(Type panel, string name, params (string field, object value)[] fields)
        {
            // GetNestedType with NonPublic finds the private type by its simple name. An unknown
            // name gives null, and CreateInstance then throws, so a misspelt type fails the test
            // at once. The type needs a parameterless constructor.
            object value = Activator.CreateInstance(panel.GetNestedType(name, System.Reflection.BindingFlags.NonPublic));
            // Fields are set in the order given on the object that is then returned.
            foreach (var (field, v) in fields) Set(value, field, v);
            return value;
        }

        /// <summary>
        /// The array's element type is the panel's private nested type, so it can be assigned to a
        /// field declared as an array of that type, which an object[] could not. Each item must be
        /// a value of that type or SetValue throws.
        /// </summary>
        static Array ArrayOf(Type panel, string name, params object[] items)
        {
            var array = Array.CreateInstance(panel.GetNestedType(name, System.Reflection.BindingFlags.NonPublic), items.Length);
            for (int i = 0; i < items.Length; i++) array.SetValue(items[i], i);
            return array;
        }

        [Fact]
        public void GrabMedicalSuppliesASupplyLetGoBesideTheBriefcaseGoesBackCarriedIntoItItIsPutAwayAndTheTaskIsDone()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<GrabMedicalSupplies_IO>(out var go);
            go.AddComponent<GrabMedicalSupplies_Import>();
            var supplies = kit.Rect("supplies", go.transform, 0, 0);
            var dragging = kit.Rect("dragging", go.transform, 0, 0);
            var supply = kit.Image("supply", supplies);
            // One place for the supply: local position (-300, 0) at scale one, the position the
            // supply is expected back at after a missed drop.
            var place = Nested(typeof(GrabMedicalSupplies_IO), "SupplyTransform", ("supplyPosition", new Vector2(-300, 0)), ("supplyScale", Vector3.one));
            // Six copies of the same place, so whichever entry the panel reads, the supply's home
            // is (-300, 0).
            var places = ArrayOf(typeof(GrabMedicalSupplies_IO), "SupplyTransform", Enumerable.Repeat(place, 6).ToArray());
            Set(panel, "supplies", ArrayOf(typeof(GrabMedicalSupplies_IO), "MedicalSupply",
                Nested(typeof(GrabMedicalSupplies_IO), "MedicalSupply", ("supplyObj", supply), ("supplyTransform", places))));
            // Six triggers, one per index. Only the one at the index of StationIdentity.Nonary_R2
            // sits at x 300; the rest are at x 3000, far from any point used, so only that
            // station's briefcase can be hit.
            var triggers = Enumerable.Range(0, 6).Select(i =>
            {
                var trigger = kit.Image("trigger " + i, go.transform);
                trigger.rectTransform.anchoredPosition = new Vector2(i == (int)StationIdentity.Nonary_R2 ? 300 : 3000, 0);
                return trigger.rectTransform;
            }).ToArray();
            triggers[3].gameObject.AddComponent<Button>();
            Set(panel, "triggers", triggers);
            Set(panel, "stationIdentity", StationIdentity.Nonary_R2);
            Set(panel, "suppliesParent", supplies);
            Set(panel, "draggingParent", dragging);
            Set(panel, "supplyRects", new System.Collections.Generic.List<RectTransform>());
            Set(panel, "poofPrefab", kit.Keep(new GameObject("poof")));
            Set(panel, "sfx", kit.Add<SfxGroup>("sfx", go.transform));
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();

            // Pressed, the supply follows the held button; let go beside the briefcase, it goes back to its place.
            PressAt(-300, 0);
            // GrabSupply is called here as the supply's press handler would call it, after the
            // button is already down at the supply's place.
            panel.GrabSupply(supply);
            Point(0, 100);
            // The world position is compared, not the local one: while held, the supply sits
            // exactly at the pointer, here (0, 100).
            Assert.Equal(new Vector3(0, 100), supply.rectTransform.position);
            LetGo();
            panel.ReleaseSupply();
            // Let go at (0, 100), away from the trigger at x 300, the supply is back at its
            // place's local (-300, 0) and nothing is completed.
            Assert.Equal(new Vector3(-300, 0), supply.rectTransform.localPosition);
            Assert.False(round.IsCompleted);

            // Carried into the station's briefcase and let go there, it is put away: the task is done.
            PressAt(-300, 0);
            // Second grab from the same place: the supply is carried to (310, 20), over the
            // station's trigger at (300, 0) and clear of the others at x 3000.
            panel.GrabSupply(supply);
            Point(310, 20);
            LetGo();
            panel.ReleaseSupply();
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void FixStatueOneOfTheFirstFivePartsIsLooseAClickOnAPinnedPartDoesNothingOneOnTheLoosePartPinsItBackAndTheStatueIsFixed()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<FixStatue>(out var go);
            // Six grey parts, each carrying a Pin, set 160 apart from x -400 (-400, -240, -80, 80,
            // 240, 400). Opening must then unpin one part and light all six.
            var parts = Enumerable.Range(0, 6).Select(i =>
            {
                var part = kit.Image("part " + i, go.transform);
                part.rectTransform.anchoredPosition = new Vector2(160 * i - 400, 0);
                part.gameObject.AddComponent<Pin>();
                part.color = Color.gray;
                return part;
            }).ToArray();
            var circle = kit.Image("circle", go.transform);
            Set(panel, "parts", parts);
            Set(panel, "circleImage", circle);
            Set(panel, "sfx", kit.Add<SfxGroup>("sfx", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            // Two frames let the panel's opening run before its state is read.
            EngineLoop.Run(2);
            // Opened, one of the first five parts is loose, the parts are lit and the circle fades out.
            var loose = parts.Single(part => part.GetComponent<Pin>() == null);
            // Single throws unless exactly one part lost its Pin, so this line also checks that
            // only one part is loose before checking it is among the first five.
            Assert.Contains(loose, parts.Take(5));
            Assert.All(parts, part => Assert.Equal(Color.white, part.color));
            Assert.Equal(1f, circle.color.a);
            // 1.6 seconds is enough for the circle to go from alpha 1 to alpha 0.
            Frames.Wait(1.6f);
            Assert.Equal(0f, circle.color.a);
            // Any part other than the loose one still has its Pin.
            var pinned = parts.First(part => part != loose);

            // Clicked at the part's world x and y 0, the row's height as placed; a pinned part
            // must leave the round open.
            ListedPanelTests.ClickAt(pinned.rectTransform.position.x, 0);
            Assert.False(round.IsCompleted);
            ListedPanelTests.ClickAt(loose.rectTransform.position.x, 0);
            // The click gives the loose part a Pin again, like the other five, and that is all the
            // panel needs to complete.
            Assert.NotNull(loose.GetComponent<Pin>());
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void SubmitMedicalReportEachBoxTicksOnceAndTheLastBoxTickedSubmitsTheReport()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<SubmitMedicalReport>(out var go);
            // Three box GameObjects, one per Clicked index 0 to 2.
            var boxes = Enumerable.Range(0, 3).Select(i => kit.Image("box " + i, go.transform).gameObject).ToArray();
            Set(panel, "boxes", boxes);
            Set(panel, "fadeIn", go.AddComponent<Animator>());
            var round = kit.TaskFor(go);
            round.ToggleInteract();

            // Box 0 clicked twice, then box 1: three clicks but two boxes. The round stays open,
            // so the repeated click was not counted; counting clicks would have completed it here.
            panel.Clicked(0);
            panel.Clicked(0);
            panel.Clicked(1);
            Assert.False(round.IsCompleted);
            panel.Clicked(2);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void StampDocumentTheStampLetGoOffTheStampAreaStampsNothingLetGoOnItItStampsTheDocument()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<StampDocument_IO>(out var go);
            // Kinematic bodies on the panel and on the stamp area let the stamp's collider and the
            // area's trigger meet while the stamp is moved by code, not by physics.
            go.AddComponent<Rigidbody2D>().isKinematic = true;
            var stamp = kit.Image("stamp", go.transform);
            stamp.rectTransform.anchoredPosition = new Vector2(-400, 0);
            stamp.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
            // The area is tagged StampArea and placed at (300, 0). Its trigger is 200 square, so
            // it covers x 200 to 400 and y -100 to 100.
            var area = kit.Keep(new GameObject("stamp area", typeof(RectTransform)) { tag = "StampArea" });
            area.transform.position = new Vector3(300, 0);
            area.AddComponent<Rigidbody2D>().isKinematic = true;
            var trigger = area.AddComponent<BoxCollider2D>();
            trigger.size = new Vector2(200, 200);
            trigger.isTrigger = true;
            var flipper = kit.Image("flipper", go.transform);
            // Two flipper looks: the first shows until the document is stamped, the second after.
            var looks = new[] { Parts.Picture(), Parts.Picture() };
            panel.stamp = stamp.gameObject;
            panel.flipperImg = flipper;
            panel.flipperSprites = looks;
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            // Presses at the stamp's place (-400, 0), calls PointerDown as the stamp's press
            // handler would, points at (x, y), and waits 0.3 seconds so the stamp follows and its
            // collider settles before the button is let go.
            void StampAt(float x, float y)
            {
                PressAt(-400, 0);
                panel.PointerDown();
                Point(x, y);
                Frames.Wait(0.3f);
                LetGo();
            }

            // Carried and let go beside the area, the stamp goes back unused; let go on the area, the document is stamped.
            StampAt(0, 300);
            // (0, 300) is outside the area's x 200 to 400 and y -100 to 100, so the stamp is back
            // at (-400, 0) and the flipper keeps its first look.
            Assert.Equal(new Vector2(-400, 0), stamp.rectTransform.anchoredPosition);
            Assert.Same(looks[0], flipper.sprite);
            Assert.False(round.IsCompleted);
            // (300, 0) is the area's centre, so the flipper switches to the second look and the
            // round completes.
            StampAt(300, 0);
            Assert.Same(looks[1], flipper.sprite);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void PlayDodgeballAThrowBreaksTheShownTargetItHitsAHitOnABrokenOneBreaksNothingAndTheLastShownTargetBrokenWins()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<PlayDodgeball_IO>(out var go);
            // Two targets, Head at index 0 and Body at index 1, each with one child mark that
            // shows while the target is unbroken.
            var targets = new[] { "Head", "Body" }.Select(name =>
            {
                var target = kit.Rect(name, go.transform);
                kit.Rect("mark", target);
                return target;
            }).ToArray();
            var enemy = kit.Rect("enemy projectile", go.transform);
            kit.Image("enemy look", enemy);
            Set(panel, "projectile", kit.Rect("projectile", go.transform));
            Set(panel, "projectileStartPoint", kit.Rect("start", go.transform));
            Set(panel, "controlPoint", kit.Rect("control", go.transform));
            Set(panel, "projectileTargets", targets);
            Set(panel, "handHoldRectTransform", kit.Rect("hand", go.transform));
            Set(panel, "animator", go.AddComponent<Animator>());
            Set(panel, "projectileDuration", 0.2f);
            Set(panel, "enemyProjectile", enemy);
            Set(panel, "enemyProjectileStartPoint", kit.Rect("enemy start", go.transform));
            Set(panel, "enemyControlPoint", kit.Rect("enemy control", go.transform));
            Set(panel, "enemyProjectileInfos", new[] { new PlayDodgeball_IO.EnemyProjectileInfo { sprite = Parts.Picture() } });
            Set(panel, "debrisImages", new Image[0]);
            Set(panel, "debrisAnimator", kit.Add<Animator>("debris", go.transform));
            Set(panel, "enemyProjectileDuration", 0.2f);
            Set(panel, "enemyAttackFrequency", new Vector2(1f, 1f));
            var round = kit.TaskFor(go);
            // Each opening shows each target or not, at random: the panel is opened again until both show.
            var marks = targets.Select(target => target.GetChild(0).gameObject).ToArray();
            round.ToggleInteract();
            // The loop closes and reopens the panel at most 30 times, so it always ends; the
            // assert after it fails the test if the two marks never showed together.
            for (int i = 0; i < 30 && !marks.All(mark => mark.activeSelf); i++)
            {
                round.ToggleInteract();
                round.ToggleInteract();
            }
            Assert.All(marks, mark => Assert.True(mark.activeSelf));
            // Space is held two frames and then released. The 0.25-second wait outlasts the
            // 0.2-second projectile duration, so each throw has landed before the marks are read.
            void Throw()
            {
                InputQueue.Press("<Keyboard>/space");
                EngineLoop.Run(2);
                InputQueue.Release("<Keyboard>/space");
                Frames.Wait(0.25f);
            }

            // Before the opponent's first attack the throw goes at the head: it breaks; thrown there again, nothing more breaks.
            Throw();
            // The first throw goes at index 0, the head, and hides its mark.
            Assert.False(marks[0].activeSelf);
            // The second throw still goes at the already broken head, so the body's mark stays and
            // the round stays open.
            Throw();
            Assert.True(marks[1].activeSelf);
            Assert.False(round.IsCompleted);

            // Once the opponent aims at the body, a throw breaks it, the last shown target: the task is done.
            for (int i = 0; i < 40 && (int)Get(panel, "throwTargetIndex") != 1; i++)
                Frames.Wait(0.3f);
            // Thrown once the private throwTargetIndex is 1, the body. Before that the test waits
            // in 0.3-second steps, at most 40 of them, 12 seconds in all.
            Throw();
            Assert.False(marks[1].activeSelf);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void PourCoffeeThePotHeldOverTheCupPoursLetGoTooSoonItStopsHeldTwoSecondsTheCupIsFull()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<PourCoffee_IO>(out var go);
            ((RectTransform)go.transform).sizeDelta = new Vector2(2000, 1000);
            var pot = kit.Image("pot", go.transform);
            pot.rectTransform.anchoredPosition = new Vector2(-300, 0);
            // The cup is the pour trigger, a 200-square rect at (300, 0); the pot's own rect is
            // its trigger.
            var cup = kit.Rect("cup", go.transform, 200, 200);
            cup.anchoredPosition = new Vector2(300, 0);
            var steam = kit.Add<Animator>("steam", go.transform);
            Set(panel, "pot", pot.gameObject);
            Set(panel, "potImage", pot);
            Set(panel, "potTrigger", pot.rectTransform);
            Set(panel, "pourTrigger", cup);
            Set(panel, "steamAnimator", steam);
            Set(panel, "sfx", kit.Add<SfxGroup>("sfx", go.transform));
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();

            // Carried over the cup the pot tips and pours (steaming); let go after a second, it goes back and stops.
            PressAt(-300, 0);
            // With the button held, pointing at the cup carries the pot there. The steam and the
            // tilt show at once, before any time passes.
            Point(300, 0);
            Assert.True(steam.gameObject.activeSelf);
            Assert.NotEqual(Quaternion.identity, pot.rectTransform.localRotation);
            // One second of pouring, under the two the cup needs, so letting go returns the pot to
            // (-300, 0), stops the steam and leaves the round open.
            Frames.Wait(1f);
            LetGo();
            Assert.Equal(new Vector2(-300, 0), pot.rectTransform.anchoredPosition);
            Assert.False(steam.gameObject.activeSelf);
            Assert.False(round.IsCompleted);

            // Poured two seconds without a break, the cup is full.
            PressAt(-300, 0);
            Point(300, 0);
            // 2.1 seconds held over the cup without a break, just past the two seconds.
            Frames.Wait(2.1f);
            LetGo();
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void WipeBathroomMirrorTheClothRubbedBesideTheStainWipesNothingRubbedOverItItFadesTheStainAwayAndTheTaskIsDone()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<WipeBathroomMirror_IO>(out var go);
            ((RectTransform)go.transform).sizeDelta = new Vector2(2000, 1000);
            var stain = kit.Image("stain", go.transform);
            // The stain is a 400-square image at (300, 0), so it covers x 100 to 500 and y -200 to
            // 200.
            stain.rectTransform.sizeDelta = new Vector2(400, 400);
            stain.rectTransform.anchoredPosition = new Vector2(300, 0);
            var cloth = kit.Image("cloth", go.transform);
            cloth.rectTransform.anchoredPosition = new Vector2(-300, 0);
            // Two possible stain sprites; the assert after opening shows that the panel picked one
            // of them.
            var stains = new[] { Parts.Picture(), Parts.Picture() };
            Set(panel, "mirrorStain", stain);
            Set(panel, "cloth", cloth.gameObject);
            Set(panel, "possibleStains", stains);
            Set(panel, "audioClipWipes", new[] { new AudioClip() });
            Set(panel, "audioClipCleanWipes", new[] { new AudioClip() });
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            Assert.Contains(stain.sprite, stains);
            // Presses on the cloth at (-300, 0). Each stroke points at (x, 150), then at (x,
            // -150), so the cloth crosses the row y 0 twice. Then the button is let go.
            void Rub(float x, int strokes)
            {
                PressAt(-300, 0);
                for (int i = 0; i < strokes; i++)
                {
                    Point(x, 150);
                    Point(x, -150);
                }
                LetGo();
            }

            // Rubbed beside the mirror's stain, the cloth takes nothing off it; let go, it goes back to its place.
            Rub(-100, 4);
            // x -100 is 200 left of the stain's edge at 100, so four strokes there leave alpha at
            // 1.
            Assert.Equal(1f, stain.color.a);
            Assert.Equal(new Vector2(-300, 0), cloth.rectTransform.anchoredPosition);

            // Rubbed over it, the stain fades with each stroke, and wiped away the task is done.
            Rub(300, 1);
            // One stroke over the stain's middle leaves alpha strictly inside 0.1 to 0.9: partly
            // faded, not gone.
            Assert.InRange(stain.color.a, 0.1f, 0.9f);
            Assert.False(round.IsCompleted);
            Rub(300, 3);
            // Three more strokes, four over the stain in all, bring alpha to exactly 0.
            Assert.Equal(0f, stain.color.a);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void RiggedBallIntoBasketAThrowShortOfTheBasketFallsBackToItsPlaceOneFallingIntoTheBasketWins()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<RiggedBallIntoBasket_IO>(out var go);
            var ball = kit.Rect("ball", go.transform);
            // The ball's place is (0, -300), the local position it must return to after a short
            // throw.
            ball.anchoredPosition = new Vector2(0, -300);
            var body = ball.gameObject.AddComponent<Rigidbody2D>();
            // The basket is a 100 by 40 trigger at (0, 50), so it covers x -50 to 50 and y 30 to
            // 70, straight above the ball.
            var basket = kit.Rect("basket", go.transform, 100, 40).gameObject.AddComponent<BoxCollider2D>();
            basket.transform.position = new Vector3(0, 50);
            basket.size = new Vector2(100, 40);
            basket.isTrigger = true;
            var line = kit.Rect("aiming line", go.transform);
            Set(panel, "ball", ball);
            Set(panel, "ballRigidbody", body);
            Set(panel, "goal", basket);
            Set(panel, "aimingLine", line);
            Set(panel, "guideArrowEgg", kit.Image("egg arrow", go.transform));
            Set(panel, "guideArrowBasket", kit.Image("basket arrow", go.transform));
            Set(panel, "throwSpeedMuliplier", 5f);
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            // Presses on the ball, pulls straight down by pull, checks that the aiming line shows
            // during the aim, lets go, and waits 1.5 seconds for the flight and the fall.
            void Throw(float pull)
            {
                PressAt(0, -300);
                Point(0, -300 - pull);
                Assert.True(line.gameObject.activeSelf);
                LetGo();
                Frames.Wait(1.5f);
            }

            // Pulled back a little, the ball is thrown short, falls below its place and comes back to it.
            Throw(50);
            // A pull of 50 sends the ball short of the basket. After its fall the ball is reset
            // exactly to (0, -300).
            Assert.Equal(new Vector3(0, -300), ball.localPosition);
            Assert.False(round.IsCompleted);

            // Pulled back far (the throw is no stronger past its longest pull), it flies up and falls into the basket.
            Throw(400);
            // A pull of 400 is the long throw that reaches the trigger above.
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void ThrowPaperThePaperShotShortLandsOnTheTableAndComesBackShotFarEnoughItGoesInTheBin()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<ThrowPaperIO>(out var go);
            var frame = kit.Rect("grab frame", go.transform, 200, 200);
            frame.anchoredPosition = new Vector2(-300, 0);
            var paper = kit.Image("paper", go.transform);
            paper.rectTransform.anchoredPosition = new Vector2(-300, 0);
            var body = paper.gameObject.AddComponent<Rigidbody2D>();
            // A gravity scale of 100 makes the paper fall fast, so each shot ends within the
            // one-second wait after it.
            body.gravityScale = 100;
            // The bin is a 200-square trigger at (0, -100), covering x -100 to 100 and y -200 to
            // 0.
            var bin = kit.Rect("bin", go.transform, 200, 200).gameObject.AddComponent<BoxCollider2D>();
            bin.transform.position = new Vector3(0, -100);
            bin.size = new Vector2(200, 200);
            bin.isTrigger = true;
            var strap = kit.Image("strap", go.transform);
            Set(panel, "grabItemFrame", frame);
            Set(panel, "itemImage", paper);
            Set(panel, "itemRigidbody", body);
            Set(panel, "strapImage", strap);
            Set(panel, "itemTriggerArrow", kit.Image("arrow", go.transform));
            Set(panel, "garbageBinTarget", bin);
            Set(panel, "releaseVelocityMultiplier", 10f);
            // The table is at height -100 over x -600 to -200, left of the bin; the ground is
            // lower, at -400.
            Set(panel, "tableHeight", -100f);
            Set(panel, "tableRange", new Vector2(-600, -200));
            Set(panel, "groundHeight", -400f);
            Set(panel, "PaperSfx", new[] { new AudioClip() });
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            // Presses on the paper at (-300, 0) and pulls it left by pull. The strap then measures
            // 100 plus the pull (120 for a pull of 20), checked before letting go.
            void Shoot(float pull)
            {
                PressAt(-300, 0);
                Point(-300 - pull, 0);
                Assert.Equal(100 + pull, strap.rectTransform.sizeDelta.x);
                LetGo();
                Frames.Wait(1f);
            }

            // A pull of 20 leaves the paper short of the bin, and it is put back at (-300, 0).
            Shoot(20);
            Assert.Equal(new Vector3(-300, 0), paper.rectTransform.localPosition);
            Assert.False(round.IsCompleted);
            // A pull of 60, scaled by the release velocity multiplier 10, carries the paper into
            // the bin's trigger.
            Shoot(60);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void MixSmoothieAFruitTheOrderDoesNotWantOnlySplashesEachOrderedFruitDroppedInIsTickedAndTheLastBlendsTheSmoothie()
        {
            using var kit = new PanelKit();
            var owner = typeof(global::Prefabs.UI.Task_Panels.Value_Modification.MixSmoothie_IO);
            var panel = kit.Panel<global::Prefabs.UI.Task_Panels.Value_Modification.MixSmoothie_IO>(out var go);
            // IngredientType is a private nested enum; Enum.ToObject gives its value i to fruit i.
            var kind = owner.GetNestedType("IngredientType", System.Reflection.BindingFlags.NonPublic);
            var hands = new RectTransform[3];
            var looks = new Sprite[3];
            // Three fruits. Each has its own hand (at x -300, 0 and 300, y -400), a heavy prefab
            // (gravity 100) and a distinct order sprite, so the sprites shown by the order can be
            // traced back to fruit indices.
            var ingredients = Enumerable.Range(0, 3).Select(i =>
            {
                hands[i] = kit.Rect("hand " + i, go.transform);
                hands[i].anchoredPosition = new Vector2(300 * i - 300, -400);
                var fruit = kit.Keep(new GameObject("fruit " + i, typeof(RectTransform)));
                fruit.AddComponent<Rigidbody2D>().gravityScale = 100;
                looks[i] = Parts.Picture();
                return Nested(owner, "Ingredient", ("type", Enum.ToObject(kind, i)), ("orderVisual", looks[i]), ("hand", hands[i]), ("prefab", fruit));
            }).ToArray();
            // Two order slots, each a pair of an order icon and a done icon, so an order asks for
            // two of the three fruits.
            var icons = Enumerable.Range(0, 2).Select(i => (kit.Image("order " + i, go.transform), kit.Image("done " + i, go.transform))).ToArray();
            Set(panel, "ingredients", ArrayOf(owner, "Ingredient", ingredients));
            Set(panel, "orderVisuals", ArrayOf(owner, "OrderVisual", icons.Select(icon => Nested(owner, "OrderVisual", ("typeIcon", icon.Item1), ("completedIcon", icon.Item2))).ToArray()));
            Set(panel, "ingredientsParent", kit.Rect("ingredients", go.transform));
            var drop = kit.Rect("drop area", go.transform, 400, 200);
            drop.anchoredPosition = new Vector2(0, 200);
            Set(panel, "dropArea", drop);
            Set(panel, "blenderDropRange", new MinMaxRange(-100f, 0f));
            var splash = kit.Image("splash", go.transform);
            Set(panel, "blenderSplash", splash);
            Set(panel, "blenderJuice", kit.Image("juice", go.transform));
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            // Opening sets each order icon's sprite. Its index in looks is the fruit that slot
            // asks for, or -1 if no fruit's sprite matches.
            var ordered = icons.Select(icon => Array.IndexOf(looks, icon.Item1.sprite)).ToArray();
            // Presses at the fruit's hand, calls PickIngredient as the hand's handler would,
            // points at the drop area at (0, 200), lets go, and waits a second for the heavy fruit
            // to fall in.
            void DropIn(int fruit)
            {
                PressAt(hands[fruit].position.x, hands[fruit].position.y);
                panel.PickIngredient(fruit);
                Point(0, 200);
                LetGo();
                Frames.Wait(1f);
            }

            // A fruit the order does not want falls in and only splashes.
            DropIn(Enumerable.Range(0, 3).First(i => !ordered.Contains(i)));
            // The first fruit not in the order. With only two of three fruits ordered, at least
            // one such fruit always exists.
            Assert.True(splash.enabled);
            Assert.All(icons, icon => Assert.False(icon.Item2.enabled));

            // The ordered fruits dropped in are ticked off; the last blends the smoothie.
            DropIn(ordered[0]);
            // Ordered fruit 0 enables only its own slot's done icon; one slot is still open.
            Assert.True(icons[0].Item2.enabled);
            Assert.False(round.IsCompleted);
            DropIn(ordered[1]);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }
    }
}
