/*
 * Drives each Godzilla task panel through its player actions and checks what it shows and reports.
 * Every test builds a panel with a PanelKit and writes its serialized fields by name through Set,
 * building arrays of private nested element types with reflection. It then activates the panel,
 * calls its public handlers directly and advances time with EngineLoop or Frames. Results are read
 * back from sprites, colours, positions, spawned "poof" objects and the Task component's
 * IsComplete. Each test ends with kit.NoErrors inside a using block that disposes the kit.
 */
using System.Linq;
using Prefabs.UI.Task_Panels.Common;
using Prefabs.UI.Task_Panels.Godzilla;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.Prefabs
{
    public class GodzillaPanelTests
    {
        /// <summary>
        /// Three drops: the noted book away from the buy area, then a wrong book inside it, then
        /// the noted book inside it. Only the last completes the task, and each of the first two
        /// adds exactly one poof.
        /// </summary>
        [Fact]
        public void GrabMangaABookDroppedOutsideTheBuyAreaPoofsBackAndOneDroppedInItCompletesTheTask()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<GrabManga_IO>(out var go);
            var held = kit.Image("held book", go.transform);
            held.rectTransform.sizeDelta = new Vector2(80, 120);
            // The held book is the dragged item whose position, moved below, decides where a drop
            // lands.
            held.gameObject.AddComponent<DraggableTaskPanel.DraggableItem>();
            var books = Enumerable.Range(0, 3).Select(i => kit.Image("book" + i, go.transform)).ToArray();
            var owner = typeof(GrabManga_IO);
            // MangaBook is private and nested, so its array is made with Array.CreateInstance to
            // get the exact element type the mangaBooks field needs, and each element is filled
            // through Set.
            var bookType = owner.GetNestedType("MangaBook", System.Reflection.BindingFlags.NonPublic);
            var shelf = System.Array.CreateInstance(bookType, 3);
            for (int i = 0; i < 3; i++)
            {
                object book = System.Activator.CreateInstance(bookType);
                // Sprite names end in the book index so the note's chosen symbol can be mapped
                // back to a book.
                Set(book, "symbol", new Sprite { name = "symbol" + i });
                Set(book, "book", books[i]);
                shelf.SetValue(book, i);
            }
            var note = kit.Image("sticky note", go.transform);
            Set(panel, "mangaBooks", shelf);
            Set(panel, "stickyNoteSymbol", note);
            Set(panel, "topRowXPositions", new[] { -100f, 0f, 100f });
            Set(panel, "topRowYPosition", 150f);
            Set(panel, "bottomRowXPositions", new[] { -100f, 0f, 100f });
            Set(panel, "bottomRowYPosition", -150f);
            Set(panel, "poofPrefab", kit.Keep(new GameObject("poof")));
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            go.SetActive(true);
            var task = go.GetComponent<Task>();
            // Activation has put one of the books' symbols on the sticky note.
            Assert.StartsWith("symbol", note.sprite.name);

            // The buy area is the panel's own rect: the noted book dropped away from it poofs.
            int noted = note.sprite.name[^1] - '0';
            panel.OnMangaBookPickup(noted);
            // 400 below the panel's centre, outside the panel rect.
            held.rectTransform.anchoredPosition = new Vector2(0, -400);
            panel.DropMangaBook();
            // Exactly one poof is now a child of the panel; the count below must reach two.
            Assert.Single(go.GetComponentsInChildren<Transform>().Where(t => t.name.StartsWith("poof")));
            Assert.False(task.IsComplete);

            // Another book, dropped in the area, poofs too.
            panel.OnMangaBookPickup((noted + 1) % 3);
            panel.DropMangaBook();
            Assert.Equal(2, go.GetComponentsInChildren<Transform>().Count(t => t.name.StartsWith("poof")));
            Assert.False(task.IsComplete);

            panel.OnMangaBookPickup(noted);
            panel.DropMangaBook();
            Assert.True(task.IsComplete);
            // Half a second after completion the panel has turned its GameObject off.
            Frames.Wait(0.5f);
            Assert.False(go.activeSelf);
            kit.NoErrors();
        }

        /// <summary>
        /// The pay trigger sits at x 500. Cash checked 200 away changes nothing. Cash checked 50
        /// away sets the Animator's AnimationIndex to 1 and starts the cash fading and rising in a
        /// loop until the task completes.
        /// </summary>
        [Fact]
        public void BuyMangaCashOnThePayTriggerPaysOpensTheMangaAndLoopsTheCashCashAwayPaysNothing()
        {
            using var kit = new PanelKit();
            var parent = kit.Rect("shop");
            var panel = kit.Panel<BuyManga_IO>(out var go);
            // worldPositionStays false keeps the panel's local layout under the shop rect.
            go.transform.SetParent(parent, false);
            var cash = kit.Image("cash", go.transform);
            var manga = kit.Image("manga", go.transform);
            var trigger = kit.Image("pay trigger", go.transform);
            trigger.rectTransform.position = new Vector3(500, 0);
            Set(panel, "cash", cash);
            Set(panel, "manga", manga);
            Set(panel, "arrow", kit.Image("arrow", go.transform));
            Set(panel, "payTrigger", trigger);
            Set(panel, "poofPrefab", kit.Keep(new GameObject("poof")));
            // The test reads the AnimationIndex integer the panel writes to this Animator.
            var animator = go.AddComponent<Animator>();
            go.SetActive(true);
            EngineLoop.Run(2);

            panel.PickUpItem(cash);
            cash.rectTransform.position = new Vector3(300, 0);
            // x 300 is 200 short of the trigger: too far, so AnimationIndex stays 0.
            panel.CheckToPayForManga();
            Assert.Equal(0, animator.GetInteger("AnimationIndex"));
            // The cash is dropped so the next pickup starts afresh.
            panel.DropItem();

            panel.PickUpItem(cash);
            cash.rectTransform.position = new Vector3(450, 0);
            // At x 450, 50 short of the trigger, the payment goes through.
            panel.CheckToPayForManga();
            Assert.Equal(1, animator.GetInteger("AnimationIndex"));
            EngineLoop.Run(5);
            // Five frames later the cash is partly faded and has risen above its start y of 0.
            Assert.True(cash.color.a < 1f);
            Assert.True(cash.rectTransform.position.y > 0f);
            // Faded out, it comes back to its start (here 0) and floats up again.
            EngineLoop.Run(10);
            // Ten frames on it has restarted from y 0, allowing at most 0.6 of new rise.
            Assert.InRange(cash.rectTransform.position.y, 0f, 0.6f);
            Frames.Wait(2f);
            Assert.True(go.GetComponent<global::Prefabs.UI.Task_Panels.Common.Task>().IsComplete);
            kit.NoErrors();
        }
    

        /// <summary>
        /// Three stage images are used. Each successful Eat advances CurrentStageIndex by one and
        /// shows that stage, and a bite needs a gap of a tenth of a second since the last. Eating
        /// past the last stage (index 3 of 3 stages) raises the failure sequence and disables the
        /// bowl collider, and disabling the panel resets the food to stage 0.
        /// </summary>
        [Fact]
        public void EatingRamenEachBiteShowsTheNextStageAtMostOneBiteATenthOfASecondAndEatingItAllStartsTheFailure()
        {
            using var kit = new PanelKit();
            var parent = kit.Rect("shop");
            var panel = kit.Panel<EatingRamen_IO>(out var go);
            go.transform.SetParent(parent, false);
            // Food and Stage are public types, so they are built directly; Initialize runs before
            // the panel receives them.
            var food = new EatingRamen_IO.Food { stages = Enumerable.Range(0, 3).Select(i => new EatingRamen_IO.Food.Stage { image = kit.Image("stage" + i, go.transform) }).ToArray() };
            food.Initialize();
            var bowl = kit.Add<BoxCollider2D>("bowl", go.transform);
            Set(panel, "food", food);
            Set(panel, "foodCollider", bowl);
            Set(panel, "utensil", kit.Image("chopsticks", go.transform));
            Set(panel, "utensilSprites", new[] { new Sprite(), new Sprite() });
            Set(panel, "slurpSound", new[] { new AudioClip(), new AudioClip() });
            bool failed = false;
            // The handler on CollisionController.Engine's OnFailureSequence flips a local flag
            // checked after the last bite.
            CollisionController.Engine.OnFailureSequence += () => failed = true;
            go.SetActive(true);

            panel.Eat();
            panel.Eat(); // too soon: no second bite
            Assert.Equal(1, food.CurrentStageIndex);
            // The new stage is fully white and the old one fully transparent.
            Assert.Equal(Color.white, food.stages[1].image.color);
            Assert.Equal(0f, food.stages[0].image.color.a);
            for (int bite = 2; bite <= 3; bite++)
            {
                // 0.12 s clears the tenth of a second required between bites.
                Frames.Wait(0.12f);
                panel.Eat();
                Assert.Equal(bite, food.CurrentStageIndex);
            }
            Assert.True(failed);
            Assert.False(bowl.enabled);
            go.SetActive(false);
            // Deactivation puts the food back to its first stage.
            Assert.Equal(0, food.CurrentStageIndex);
            kit.NoErrors();
        }

        /// <summary>
        /// The spill fades only while the mop moves over it: 60 still frames change nothing. A mop
        /// swinging 30 px each frame wipes it away in 40 to 60 alpha drops, after which the panel's
        /// CanvasGroup stops being interactable and the task is complete.
        /// </summary>
        [Fact]
        public void MopFloorWipingTheSpillFadesItAWipeAt25StepsAndAGoneSpillStopsThePanel()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<MopFloor_IO>(out var go);
            var mop = kit.Rect("mop", go.transform);
            mop.gameObject.AddComponent<Image>();
            mop.gameObject.AddComponent<DraggableTaskPanel.DraggableItem>();
            // The mop head is a child of the mop, so it moves with it; PickUpMop makes it a
            // raycast target.
            var head = kit.Image("mop head", mop);
            var spill = kit.Image("spill", go.transform);
            Set(panel, "mop", mop);
            Set(panel, "mopBottom", head);
            Set(panel, "spill", spill);
            Set(panel, "mopSounds", new[] { new AudioClip() });
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            go.SetActive(true);

            panel.PickUpMop();
            Assert.True(head.raycastTarget);

            // Standing still over the spill wipes nothing.
            panel.EnterMopTarget();
            EngineLoop.Run(60);
            Assert.Equal(Color.white, spill.color);

            // Entering again after the still phase; the loop below moves the mop.
            panel.EnterMopTarget();
            int wipes = 0;
            float alpha = 1f;
            // Capped at 2000 frames so a spill that never clears ends the loop instead of hanging
            // the test.
            for (int step = 0; step < 2000 && spill.color.a > 0f; step++)
            {
                // Alternating +30 and -30 keeps the mop over the spill while it travels 30 px
                // every frame.
                mop.position += new Vector3(step % 2 == 0 ? 30 : -30, 0);
                EngineLoop.RunFrame();
                // A wipe is counted only on frames where alpha actually fell.
                if (spill.color.a < alpha) { wipes++; alpha = spill.color.a; }
            }
            // 40 to 60 drops means each wipe removes roughly a fiftieth of the alpha.
            Assert.InRange(wipes, 40, 60);
            Assert.Equal(0f, spill.color.a);
            Assert.False(go.GetComponent<CanvasGroup>().interactable);
            Assert.True(go.GetComponent<global::Prefabs.UI.Task_Panels.Common.Task>().IsComplete);
            kit.NoErrors();
        }

        /// <summary>
        /// Picking the fake sends the player stickman to anchored (0, -2000) at once. The task
        /// completes within 0.3 s and the panel deactivates within another 0.3 s, while a wrong
        /// pick completes nothing.
        /// </summary>
        [Fact]
        public void SpotTheFakePickingTheFakeSendsThePlayerOffAndCompletesTheTaskAfterThePoof()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<SpotTheFake_IO>(out var go);
            var items = Enumerable.Range(0, 3).Select(i => kit.Image("item" + i, go.transform)).ToArray();
            // Item 1 starts at (100, 50); the assertion below shows the panel puts it back there
            // after it is moved to zero.
            items[1].rectTransform.anchoredPosition = new Vector2(100, 50);
            Set(panel, "items", items);
            // The same images serve as the highlights.
            Set(panel, "itemHighlights", items);
            var stickman = kit.Add<PlayerStickman>("stickman", go.transform);
            Set(panel, "playerStickman", stickman);
            Set(panel, "gamepadTaskHelper", kit.Keep(Frames.Inactive("helper")).AddComponent<GamepadTaskHelper>());
            go.SetActive(true);
            // Moved away after activation; two frames later the panel has restored (100, 50).
            items[1].rectTransform.anchoredPosition = Vector2.zero;
            EngineLoop.Run(2);
            Assert.Equal(new Vector2(100, 50), items[1].rectTransform.anchoredPosition);

            panel.PickWrongItem();
            Assert.False(go.GetComponent<Task>().IsComplete);
            panel.PickCorrectItem();
            Assert.Equal(new Vector2(0, -2000), ((RectTransform)stickman.transform).anchoredPosition);
            Frames.Wait(0.3f);
            Assert.True(go.GetComponent<Task>().IsComplete);
            Frames.Wait(0.3f);
            Assert.False(go.activeSelf);
            kit.NoErrors();
        }
    

        /// <summary>
        /// Five parts start at x -500 and their triggers at x 300, row i at y 100 i. A part
        /// attaches only when checked close to its trigger (50 away works, 150 does not), and the
        /// head only once the body is attached. Lifting the body unplaces it, so the head no longer
        /// attaches, and attaching all five completes the task.
        /// </summary>
        [Fact]
        public void AssembleJetJaguarTheHeadOnlyAttachesOnceTheBodyIsPlacedAndLiftingTheBodyAgainUndoesThat()
        {
            using var kit = new PanelKit();
            var parent = kit.Rect("hangar");
            var panel = kit.Panel<AssembleJetJaguar>(out var go);
            go.transform.SetParent(parent, false);
            var owner = typeof(AssembleJetJaguar);
            var parts = Enumerable.Range(0, 5).Select(i => kit.Image("part" + i, go.transform)).ToArray();
            var triggers = Enumerable.Range(0, 5).Select(i => kit.Image("trigger" + i, go.transform)).ToArray();
            for (int i = 0; i < 5; i++)
            {
                // An enabled Outline marks a part as not yet placed.
                parts[i].gameObject.AddComponent<Outline>();
                parts[i].sprite = Sprite.Create(new Texture2D(4, 4) { name = "Part" }, new Rect(0, 0, 4, 4), Vector2.zero);
                parts[i].rectTransform.position = new Vector3(-500, 100 * i);
                triggers[i].rectTransform.position = new Vector3(300, 100 * i);
            }
            var partType = owner.GetNestedType("RobotPart", System.Reflection.BindingFlags.NonPublic);
            var robot = System.Array.CreateInstance(partType, 5);
            for (int i = 0; i < 5; i++)
            {
                object part = System.Activator.CreateInstance(partType);
                // Part i takes RobotPartType i, so part and trigger indexes equal the enum values.
                Set(part, "type", (AssembleJetJaguar.RobotPartType)i);
                Set(part, "image", parts[i]);
                robot.SetValue(part, i);
            }
            var background = kit.Image("background", go.transform);
            var backgrounds = Enumerable.Range(0, 4).Select(i => new Sprite { name = "background" + i }).ToArray();
            Set(panel, "robotParts", robot);
            Set(panel, "attachTriggers", triggers);
            Set(panel, "background", background);
            Set(panel, "backgroundSprites", backgrounds);
            Set(panel, "assembleSounds", new[] { new AudioClip(), new AudioClip() });
            go.SetActive(true);
            // The part colour after activation, before any attach; an unplaced part keeps it.
            var dark = parts[0].color;
            int head = (int)AssembleJetJaguar.RobotPartType.Head, body = (int)AssembleJetJaguar.RobotPartType.Body;

            // Moves the part to its own trigger plus distance on x, runs the attach check and
            // drops it, as a drag would.
            void Attach(int index, float distance)
            {
                panel.PickUpRobotPart(parts[index]);
                parts[index].rectTransform.position = triggers[index].rectTransform.position + new Vector3(distance, 0);
                panel.CheckToAttachRobotPart(index);
                panel.DropRobotPart();
            }

            // A placed part loses its outline.
            var headOutline = parts[head].GetComponent<Outline>();
            Attach(head, 0);
            // The head cannot attach before the body: its outline stays on.
            Assert.True(headOutline.enabled);
            // 150 off the trigger is too far: the body keeps its unplaced colour.
            Attach(body, 150);
            Assert.Equal(dark, parts[body].color);
            Attach(body, 50);
            Assert.Equal(Color.white, parts[body].color);
            Assert.False(parts[body].GetComponent<Outline>().enabled);
            // The background still shows the first sprite after one part.
            Assert.Same(backgrounds[0], background.sprite);
            Attach(head, 0);
            Assert.False(headOutline.enabled);

            // Outline turned back on by hand so the next attempt shows whether the head attaches.
            headOutline.enabled = true;
            // Lifting the body and dropping it without a check unplaces it.
            panel.PickUpRobotPart(parts[body]);
            panel.DropRobotPart();
            Attach(head, 0);
            Assert.True(headOutline.enabled);

            // Body, head and the left arm attached; the right arm makes the robot whole and wins.
            var task = go.GetComponent<global::Prefabs.UI.Task_Panels.Common.Task>();
            foreach (int i in new[] { body, head, 3 }) Attach(i, 0);
            Assert.False(task.IsComplete);
            Attach(4, 0);
            Assert.True(task.IsComplete);
            kit.NoErrors();
        }
    

        /// <summary>
        /// The panel never puts toy sprite 0 on the shelf. A toy taken from the counter is copied
        /// onto the list, and dropping a listed toy on the counter buys it: its list entry is
        /// hidden, the toy returns to its shelf spot and a poof spawns. Two toys bought completes
        /// the task.
        /// </summary>
        [Fact]
        public void ShopForToysTheToyTakenFromTheCounterGoesOnTheListDroppingItThereBuysItThenTheSecondOne()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<ShopForToys_IO>(out var go);
            var owner = typeof(ShopForToys_IO);
            var boxType = owner.GetNestedType("ToyBox", System.Reflection.BindingFlags.NonPublic);
            // Builds three boxes of the private ToyBox type at x -300, -200 and -100; shelf boxes
            // also get a "Text Regions" child holding a "number" image.
            System.Array Boxes(string name, bool regions)
            {
                var boxes = System.Array.CreateInstance(boxType, 3);
                for (int i = 0; i < 3; i++)
                {
                    var image = kit.Image(name + i, go.transform);
                    image.rectTransform.anchoredPosition = new Vector2(-300 + 100 * i, 0);
                    if (regions) kit.Image("number", kit.Rect("Text Regions", image.transform));
                    object box = System.Activator.CreateInstance(boxType);
                    Set(box, "image", image);
                    boxes.SetValue(box, i);
                }
                return boxes;
            }
            var shelf = Boxes("toy", true);
            var list = Boxes("listed", false);
            // Reads a box's image back out of the private element by name.
            Image ImageOf(System.Array boxes, int i) => (Image)Get(boxes.GetValue(i), "image");
            var toySprites = Enumerable.Range(0, 7).Select(i => new Sprite { name = "toy" + i }).ToArray();
            Set(panel, "toysOnShelf", shelf);
            Set(panel, "toysOnList", list);
            Set(panel, "toySprites", toySprites);
            Set(panel, "poofPrefab", kit.Keep(new GameObject("poof")));
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            go.SetActive(true);
            var shelfToys = Enumerable.Range(0, 3).Select(i => ImageOf(shelf, i)).ToArray();
            Assert.All(shelfToys, toy => Assert.NotSame(toySprites[0], toy.sprite));
            // The shelf's toys are drawn at random; the second toy is made another kind than the first.
            var placed = (System.Array)Get(panel, "toysOnShelf");
            object second = placed.GetValue(1);
            // (type % 6) + 1 always differs from the first toy's type for types 0 to 6, e.g. 6
            // gives 1 and 3 gives 4.
            int kind = (System.Convert.ToInt32(Get(placed.GetValue(0), "type")) % 6) + 1;
            Set(second, "type", System.Enum.ToObject(owner.GetNestedType("ToyType", System.Reflection.BindingFlags.NonPublic), kind));
            placed.SetValue(second, 1);
            // The sprite is changed to match the new type.
            shelfToys[1].sprite = toySprites[kind];

            // Sets the toy's position, then picks it up and drops it there.
            void Buy(int toy, Vector2 at)
            {
                shelfToys[toy].rectTransform.anchoredPosition = at;
                panel.PickUpToy(shelfToys[toy].gameObject);
                panel.DropToy();
            }

            // Taken from the counter (right of x 230) the toy is listed; dropped there it is bought and goes back.
            Buy(0, new Vector2(300, 0));
            // The list entry shows the toy's sprite and is hidden as bought, while the toy is back
            // at its shelf spot.
            Assert.Same(shelfToys[0].sprite, ImageOf(list, 0).sprite);
            Assert.False(ImageOf(list, 0).gameObject.activeSelf);
            Assert.Equal(new Vector2(-300, 0), shelfToys[0].rectTransform.anchoredPosition);
            Assert.Single(go.GetComponentsInChildren<Transform>().Where(t => t.name.StartsWith("poof")));

            // x 100 is left of the counter: entry 1 stays shown.
            Buy(1, new Vector2(100, 0));
            Assert.True(ImageOf(list, 1).gameObject.activeSelf);
            // y 500 is above the counter: still not bought.
            Buy(1, new Vector2(300, 500));
            Assert.True(ImageOf(list, 1).gameObject.activeSelf);
            Buy(1, new Vector2(300, 0));
            Assert.Same(shelfToys[1].sprite, ImageOf(list, 1).sprite);
            Assert.False(ImageOf(list, 1).gameObject.activeSelf);
            // Both listed toys bought completes the task.
            Assert.True(go.GetComponent<global::Prefabs.UI.Task_Panels.Common.Task>().IsComplete);
            kit.NoErrors();
        }

        /// <summary>
        /// Here the list is filled from the shelf by the panel itself; no poof prefab is set, and
        /// buying the listed toy still hides its entry.
        /// </summary>
        [Fact]
        public void ShopForToysAListedToyTakenFromTheShelfAndDroppedOnTheCounterIsBought()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<ShopForToys_IO>(out var go);
            var boxType = typeof(ShopForToys_IO).GetNestedType("ToyBox", System.Reflection.BindingFlags.NonPublic);
            // Slots 0 to 2 hold the shelf images and 3 to 5 the list images.
            var images = new Image[6];
            System.Array Boxes(int from, bool regions)
            {
                var boxes = System.Array.CreateInstance(boxType, 3);
                for (int i = 0; i < 3; i++)
                {
                    images[from + i] = kit.Image("box" + (from + i), go.transform);
                    if (regions) kit.Image("number", kit.Rect("Text Regions", images[from + i].transform));
                    object box = System.Activator.CreateInstance(boxType);
                    Set(box, "image", images[from + i]);
                    boxes.SetValue(box, i);
                }
                return boxes;
            }
            Set(panel, "toysOnShelf", Boxes(0, true));
            Set(panel, "toysOnList", Boxes(3, false));
            Set(panel, "toySprites", Enumerable.Range(0, 7).Select(i => new Sprite { name = "toy" + i }).ToArray());
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            go.SetActive(true);

            // The list shows toys of the shelf: the first, taken from the shelf onto the counter, is bought.
            var toy = images.Take(3).FirstOrDefault(t => t.sprite == images[3].sprite);
            Assert.NotNull(toy);
            panel.PickUpToy(toy.gameObject);
            toy.rectTransform.anchoredPosition = new Vector2(300, 0);
            panel.DropToy();
            Assert.False(images[3].gameObject.activeSelf);
            kit.NoErrors();
        }
    

        /// <summary>
        /// The ellipse closes in on the screen point of building 1 at world (3, 2). It is still
        /// over 2000 px wide after six frames and within 25 px of the target after two more
        /// seconds, when the static Winner flag turns true.
        /// </summary>
        [Fact]
        public void GodzillaWarningTheCircleClosesInOnTheTargetBuildingAndCentredThereTheCrewWins()
        {
            using var kit = new PanelKit();
            // Tagged MainCamera so it serves as Camera.main; WorldToScreenPoint below uses the
            // same camera.
            var camera = kit.Keep(new GameObject("camera") { tag = "MainCamera" }).AddComponent<Camera>();
            var panel = kit.Panel<GodzillaWarning_IO>(out var go);
            var ellipse = kit.Image("ellipse", go.transform);
            var owner = typeof(GodzillaWarning_IO);
            var buildingType = owner.GetNestedType("TargetUIBuilding", System.Reflection.BindingFlags.NonPublic);
            var buildings = System.Array.CreateInstance(buildingType, 2);
            for (int i = 0; i < 2; i++)
            {
                object building = System.Activator.CreateInstance(buildingType);
                // Building i sits at (3 i, 2 i): building 0 at the origin, building 1 at (3, 2).
                Set(building, "position", new Vector2(3 * i, 2 * i));
                buildings.SetValue(building, i);
            }
            Set(panel, "ellipse", ellipse);
            Set(panel, "targetUIBuildings", buildings);
            // Winner is static and shared between tests, so it is cleared before and after.
            CollisionController.Winner = false;
            // Index 1 and the current time are given before activation; the target checked below
            // is building 1's position.
            panel.SetInfo(1, Time.time);
            go.SetActive(true);
            var target = camera.WorldToScreenPoint(new Vector2(3, 2));

            EngineLoop.Run(6);
            // 2000 to 2599 px wide: closing in but far from done.
            Assert.InRange(ellipse.rectTransform.sizeDelta.x, 2000f, 2599f);
            Assert.False(CollisionController.Winner);
            Frames.Wait(2f);
            // Distance in screen pixels between the ellipse and the target.
            Assert.True(Vector3.Distance(target, ellipse.rectTransform.position) <= 25f);
            Assert.True(CollisionController.Winner);
            CollisionController.Winner = false;
            kit.NoErrors();
        }

        /// <summary>
        /// One recipe, ramen, needs ingredients "0" and "2", and the order shows after ten seconds.
        /// Hovering an ingredient shows it in the held image; leaving it adds it to the note and
        /// its recipe sprite to the next done slot. Hovering the final food previews the dish, and
        /// dragging it serves, completing both the Task and the round.
        /// </summary>
        [Fact]
        public void ServePatronsTheOrderShowsAfterTenSecondsAPickedIngredientDroppedAboveTheSlotGoesOnTheNoteAndServingCompletesTheRoundsTask()
        {
            using var kit = new PanelKit();
            kit.Keep(Parts.TaskInput().gameObject);
            var panel = kit.Panel<ServePatrons_IO>(out var go);
            Sprite[] Sprites(string name) => Enumerable.Range(0, 3).Select(i => new Sprite { name = name + i }).ToArray();
            var picked = Sprites("picked");
            var recipeSprites = Sprites("recipe");
            // Ids are the indexes as strings, which is how the recipe names its ingredients.
            var ingredients = Enumerable.Range(0, 3).Select(i => new ServePatrons_IO.IngredientData { id = i.ToString(), spritePicked = picked[i], recipeSprite = recipeSprites[i] }).ToList();
            var dish = new Sprite { name = "ramen" };
            var recipe = new ServePatrons_IO.RecipeData { id = "ramen", sprite = dish, ingredients = new System.Collections.Generic.List<string> { "0", "2" } };
            var triggers = Enumerable.Range(0, 3).Select(i => kit.Add<UnityEngine.EventSystems.EventTrigger>("ingredient" + i, go.transform)).ToArray();
            var notes = Enumerable.Range(0, 3).Select(i =>
            {
                var note = kit.Image("note" + i, go.transform);
                // Each note has three marks, one per ingredient, shown by child index.
                for (int c = 0; c < 3; c++) kit.Image("mark" + c, note.transform);
                return note;
            }).ToArray();
            // Two done slots, one per ingredient the recipe needs.
            var done = Enumerable.Range(0, 2).Select(i => kit.Image("done" + i, go.transform).gameObject).ToArray();
            var slot = kit.Rect("drop slot", go.transform);
            var held = kit.Image("held ingredient", go.transform);
            // 50 above the slot, which stays at the origin.
            held.rectTransform.anchoredPosition = new Vector2(0, 50);
            var order = kit.Image("order", go.transform);
            var food = kit.Image("final food", go.transform);
            var counter = kit.Text("orders left", go.transform);
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            Set(panel, "gamepadSelectionHelper", kit.Keep(Frames.Inactive("helper")).AddComponent<GamepadTaskHelper>());
            Set(panel, "ingredients", ingredients);
            Set(panel, "recipes", new System.Collections.Generic.List<ServePatrons_IO.RecipeData> { recipe });
            Set(panel, "ingredientTriggers", triggers);
            Set(panel, "speechBubbleImage", kit.Image("bubble", go.transform));
            Set(panel, "orderImage", order);
            Set(panel, "assembleArea", kit.Rect("assemble", go.transform));
            Set(panel, "dropIngredientSlot", new ServePatrons_IO.DropIngredientSlot { eventTrigger = slot.gameObject.AddComponent<UnityEngine.EventSystems.EventTrigger>(), rectTransform = slot });
            Set(panel, "finalFoodImage", food);
            Set(panel, "ordersLeftToServe", counter);
            Set(panel, "draggableIngredient", new ServePatrons_IO.DraggableIngredient { rectTransform = held.rectTransform, ingredientImage = held });
            Set(panel, "noteIngredients", notes);
            Set(panel, "completedNoteIngredients", done);
            Set(panel, "ingredientsNote", kit.Rect("note", go.transform).gameObject);
            // The panel is started through its round's ToggleInteract rather than by activating it
            // directly, and the round's IsCompleted is checked at the end.
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            Assert.Equal("Orders: 0/2", counter.text);
            Assert.False(held.gameObject.activeSelf);

            // The order is not shown at 9.9 s and is shown by 10.1 s.
            Frames.Wait(9.9f);
            Assert.Null(order.sprite);
            Frames.Wait(0.2f);
            Assert.Same(dish, order.sprite);

            // Hovering an ingredient picks it up; taken off it above the slot, it goes on the note.
            var pointer = new UnityEngine.EventSystems.PointerEventData(null);
            triggers[0].OnPointerEnter(pointer);
            Assert.True(held.gameObject.activeSelf);
            Assert.Same(picked[0], held.sprite);
            triggers[0].OnPointerExit(pointer);
            Assert.False(held.gameObject.activeSelf);
            // Ingredient 0 lights mark 0 on note 0 and fills done slot 0 with its recipe sprite;
            // note 1's mark 0 shows as well.
            Assert.True(notes[0].transform.GetChild(0).gameObject.activeSelf);
            Assert.True(done[0].activeSelf);
            Assert.Same(recipeSprites[0], done[0].GetComponent<Image>().sprite);
            Assert.True(notes[1].transform.GetChild(0).gameObject.activeSelf);

            // A drag over the slot serves nothing; the second ingredient goes on the note beside the first.
            slot.GetComponent<UnityEngine.EventSystems.EventTrigger>().OnDrag(pointer);
            Assert.False(task.IsComplete);
            triggers[2].OnPointerEnter(pointer);
            triggers[2].OnPointerExit(pointer);
            // Ingredient 2 lights mark 2 on note 1 and fills done slot 1.
            Assert.True(notes[1].transform.GetChild(2).gameObject.activeSelf);
            Assert.Same(recipeSprites[2], done[1].GetComponent<Image>().sprite);

            // Hovering the dish previews the order; dragging it serves the patron.
            food.GetComponent<UnityEngine.EventSystems.EventTrigger>().OnPointerEnter(pointer);
            Assert.Same(dish, food.sprite);
            Assert.False(task.IsComplete);
            // Dragging the dish serves it, which completes both the task and the round.
            food.GetComponent<UnityEngine.EventSystems.EventTrigger>().OnDrag(pointer);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }
    }
}
