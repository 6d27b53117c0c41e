/*
 * Builds each carnival task panel in code through PanelKit, filling its private serialized fields
 * by reflection, including arrays of the panel's private nested types made by Struct and Structs.
 * Each test then drives the panel through its public handlers and advances time with Frames.Wait
 * or EngineLoop.Run. The panels are memory cards, egg basketball, shooting gallery, duck tank,
 * ticket booth, wheel of effects and ring toss; the tests check scores and looks along the way,
 * that the panel's Task completes, and in several that the panel then closes itself.
 */
using System;
using System.Linq;
using System.Reflection;
using Prefabs.UI.Task_Panels.Carnival;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Object = UnityEngine.Object;
using Utilities;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.Prefabs
{
    public class CarnivalPanelTests
    {
        /// <summary>
        /// Creates an instance of the owner's non-public nested type of that name, then sets the
        /// given fields on it; the result stays a boxed object, so if the type is a struct the
        /// writes land on the very box returned. A public nested type is not found with these
        /// flags.
        /// </summary>
        static object Struct(Type owner, string type, params (string name, object value)[] fields)
        {
            object value = Activator.CreateInstance(owner.GetNestedType(type, BindingFlags.NonPublic));
            foreach (var (name, v) in fields) Set(value, name, v);
            return value;
        }

        /// <summary>
        /// Makes an array typed with the nested type, not object[], so it can be stored into the
        /// panel's typed field; make(i) builds slot i, and SetValue unboxes it into place.
        /// </summary>
        static Array Structs(Type owner, string type, int count, Func<int, object> make)
        {
            var array = Array.CreateInstance(owner.GetNestedType(type, BindingFlags.NonPublic), count);
            for (int i = 0; i < count; i++) array.SetValue(make(i), i);
            return array;
        }

        [Fact]
        public void MemoryCardsOpenedByItsTaskAWrongPairTurnsBackAndMatchingEveryPairCompletesTheTaskAndClosesThePanel()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<MemoryCards_IO>(out var go);
            var backs = Enumerable.Range(0, 16).Select(i => kit.Image("back" + i, go.transform)).ToArray();
            var icons = Enumerable.Range(0, 16).Select(i => kit.Image("icon" + i, go.transform)).ToArray();
            Set(panel, "cards", Structs(typeof(MemoryCards_IO), "Card", 16, i => Struct(typeof(MemoryCards_IO), "Card", ("cardBack", backs[i]), ("cardIcon", icons[i]))));
            // Eight suits for sixteen cards, so each suit can fill exactly two cards, which the
            // grouping checks below rely on.
            Set(panel, "cardIcons", Structs(typeof(MemoryCards_IO), "CardIcons", 8, s => Struct(typeof(MemoryCards_IO), "CardIcons", ("sprite", new Sprite { name = "suit" + s }))));
            Set(panel, "cardBack", new Sprite());
            var round = kit.TaskFor(go);
            // The panel is opened from its round so the test can later see that round complete and
            // stop interacting.
            round.ToggleInteract();
            Assert.True(round.isInteracting);
            var task = go.GetComponent<Task>();

            // Every suit lies on exactly two cards.
            Assert.All(icons.GroupBy(i => i.sprite), pair => Assert.Equal(2, pair.Count()));
            // other is the first card whose suit differs from card 0's, making 0 and other a wrong
            // pair.
            int other = Array.FindIndex(icons, i => i.sprite != icons[0].sprite);
            panel.PickCard(0);
            panel.PickCard(other);
            // 0.26 s falls before the wrong pair turns back; the further second falls after it,
            // when both icons hide and both backs return.
            Frames.Wait(0.26f);
            Assert.True(icons[0].enabled && icons[other].enabled);
            Frames.Wait(1f);
            Assert.False(icons[0].enabled || icons[other].enabled);
            Assert.True(backs[0].enabled && backs[other].enabled);

            // Grouping by sprite yields the eight matching pairs; picking both cards of each in
            // turn, the task must stay incomplete until the last pair.
            foreach (var pair in Enumerable.Range(0, 16).GroupBy(i => icons[i].sprite))
            {
                Assert.False(task.IsComplete);
                foreach (int i in pair) panel.PickCard(i);
            }
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            Assert.False(round.isInteracting);
            // Half a second after completion the panel has closed itself, and every card is left
            // face up.
            Frames.Wait(0.5f);
            Assert.False(go.activeSelf);
            Assert.All(icons, i => Assert.True(i.enabled));
            kit.NoErrors();
        }

        [Fact]
        public void MemoryCardsClosedOnAWrongPairShowsEveryBackOnReopeningAndItsPairsStillComplete()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<MemoryCards_IO>(out var go);
            var backs = Enumerable.Range(0, 16).Select(i => kit.Image("back" + i, go.transform)).ToArray();
            var icons = Enumerable.Range(0, 16).Select(i => kit.Image("icon" + i, go.transform)).ToArray();
            Set(panel, "cards", Structs(typeof(MemoryCards_IO), "Card", 16, i => Struct(typeof(MemoryCards_IO), "Card", ("cardBack", backs[i]), ("cardIcon", icons[i]))));
            Set(panel, "cardIcons", Structs(typeof(MemoryCards_IO), "CardIcons", 8, s => Struct(typeof(MemoryCards_IO), "CardIcons", ("sprite", new Sprite { name = "suit" + s }))));
            Set(panel, "cardBack", new Sprite());
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();

            int other = Array.FindIndex(icons, i => i.sprite != icons[0].sprite);
            panel.PickCard(0);
            panel.PickCard(other);
            Frames.Wait(0.26f);
            Assert.False(backs[0].enabled || backs[other].enabled);
            // Closing the panel at 0.26 s, while the wrong pair still lies face up, and reopening
            // it runs its disable and enable handling.
            go.SetActive(false);
            go.SetActive(true);
            // Every back shows again after reopening, including the two that were face up.
            Assert.All(backs, b => Assert.True(b.enabled));

            // The pairs found by suit still complete the task after the interrupted pick.
            foreach (var pair in Enumerable.Range(0, 16).GroupBy(i => icons[i].sprite))
                foreach (int i in pair) panel.PickCard(i);
            Assert.True(task.IsComplete);
            kit.NoErrors();
        }

        [Fact]
        public void EggBasketballBallsThroughTheBasketScoreAndTheFourthWinsWhileBallsOffTheCourtAreRemoved()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<EggBasketball_IO>(out var go);
            Set(panel, "mainFrame", kit.Rect("frame", go.transform, 1920, 1080));
            var throwing = kit.Image("throwing ball", go.transform);
            // The egg held when the panel opens: a body of radius 5 under the throwing image, with
            // gravity scaled by 100 so it drops far within the waits below.
            var ball = new GameObject("egg").AddComponent<Rigidbody2D>();
            ball.gameObject.AddComponent<CircleCollider2D>().radius = 5;
            ball.transform.SetParent(throwing.transform, false);
            ball.gravityScale = 100;
            var prefab = kit.Keep(new GameObject("egg prefab")).AddComponent<Rigidbody2D>();
            prefab.gameObject.AddComponent<CircleCollider2D>().radius = 5;
            // The ball prefab is kinematic in this test; the tall-basket test leaves it dynamic.
            prefab.isKinematic = true;
            Set(panel, "throwingBall", throwing);
            Set(panel, "ballPrefab", prefab);
            Set(panel, "frontOfBasketParent", kit.Rect("front", go.transform));
            Set(panel, "behindOfBasketParent", kit.Rect("behind", go.transform));
            var backboard = kit.Image("backboard", go.transform);
            // The backboard sits at (5000, 5000), far off the eggs' straight drop, so no egg meets
            // it.
            backboard.rectTransform.localPosition = new Vector3(5000, 5000);
            Set(panel, "backboard", backboard);
            var basket = kit.Add<BoxCollider2D>("basket", go.transform);
            // A 40 by 8 trigger 300 below the centre, crossed briefly by each straight drop.
            basket.size = new Vector2(40, 8);
            basket.isTrigger = true;
            basket.transform.localPosition = new Vector3(0, -300);
            Set(panel, "scoringCollider", basket);
            var score = kit.Text("score", go.transform);
            Set(panel, "scoreText", score);
            var cursor = kit.Keep(Frames.Inactive("cursor")).AddComponent<GamepadCursor>();
            Set(panel, "gamepadCursor", cursor);
            go.SetActive(true);
            var task = go.GetComponent<Task>();
            // The opening score reads 0/4, while after a score the text carries spaces, such as 1
            // / 4.
            Assert.Equal("0/4", score.text);

            // Dropped straight down, each egg falls through the basket once and then off the court.
            for (int thrown = 1; thrown <= 4; thrown++)
            {
                // The egg under the throwing image before this throw, kept to check that it is
                // destroyed once it has fallen off the court.
                var egg = ((Transform)throwing.transform).GetComponentInChildren<Rigidbody2D>();
                panel.ThrowBall();
                Assert.False(task.IsComplete);
                // 1.3 s lets the egg fall through the basket and off the court.
                Frames.Wait(1.3f);
                // The fourth score completes the task; the egg and score checks are left to the
                // earlier throws.
                if (thrown == 4) break;
                Assert.True(egg == null);
                Assert.Equal(thrown + " / 4", score.text);
            }
            Assert.True(task.IsComplete);
            // Half a second after the fourth score the panel has closed itself.
            Frames.Wait(0.5f);
            Assert.False(go.activeSelf);
            kit.NoErrors();
        }
    

        [Fact]
        public void EggBasketballAnEggThatTakesSeveralStepsThroughATallBasketScoresOnce()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<EggBasketball_IO>(out var go);
            Set(panel, "mainFrame", kit.Rect("frame", go.transform, 1920, 1080));
            var throwing = kit.Image("throwing ball", go.transform);
            var ball = new GameObject("egg").AddComponent<Rigidbody2D>();
            ball.gameObject.AddComponent<CircleCollider2D>().radius = 5;
            ball.transform.SetParent(throwing.transform, false);
            ball.gravityScale = 100;
            var prefab = kit.Keep(new GameObject("egg prefab")).AddComponent<Rigidbody2D>();
            prefab.gameObject.AddComponent<CircleCollider2D>().radius = 5;
            Set(panel, "throwingBall", throwing);
            Set(panel, "ballPrefab", prefab);
            Set(panel, "frontOfBasketParent", kit.Rect("front", go.transform));
            Set(panel, "behindOfBasketParent", kit.Rect("behind", go.transform));
            var backboard = kit.Image("backboard", go.transform);
            backboard.rectTransform.localPosition = new Vector3(5000, 5000);
            Set(panel, "backboard", backboard);
            var basket = kit.Add<BoxCollider2D>("basket", go.transform);
            // At 80 tall, the trigger holds the falling egg over several physics steps, yet the
            // score rises only to 1 / 4.
            basket.size = new Vector2(40, 80);
            basket.isTrigger = true;
            basket.transform.localPosition = new Vector3(0, -300);
            Set(panel, "scoringCollider", basket);
            var score = kit.Text("score", go.transform);
            Set(panel, "scoreText", score);
            Set(panel, "gamepadCursor", kit.Keep(Frames.Inactive("cursor")).AddComponent<GamepadCursor>());
            go.SetActive(true);

            panel.ThrowBall();
            Frames.Wait(1.3f);
            Assert.Equal("1 / 4", score.text);
            Assert.False(go.GetComponent<Task>().IsComplete);
            kit.NoErrors();
        }
    

        [Fact]
        public void ShootingGalleryOnlyTheRoundsKindScoresAFallingTargetCountsOnceAndTwelveHitsCloseThePanel()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<ShootingGallery_IO>(out var go);
            var owner = typeof(ShootingGallery_IO);
            var kinds = owner.GetNestedType("TargetType", BindingFlags.NonPublic);
            var pegs = Enumerable.Range(0, 24).Select(i => kit.Image("peg" + i, go.transform)).ToArray();
            // Peg i becomes target i with kind value i % 2, so even pegs take kind 0 and odd pegs
            // kind 1; the same index is the target's slot in the pool.
            Set(panel, "targetPool", Structs(owner, "Target", 24, i => Struct(owner, "Target", ("type", Enum.ToObject(kinds, i % 2)), ("peg", pegs[i]))));
            Set(panel, "crosshair", kit.Image("crosshair", go.transform));
            var score = kit.Text("score", go.transform);
            Set(panel, "scoreText", score);
            Set(panel, "gamepadCursor", kit.Keep(Frames.Inactive("cursor")).AddComponent<GamepadCursor>());
            Set(panel, "screenRange", new MinMaxRange(-500, 500));
            go.SetActive(true);
            // The setup frame, then two frames: at least one physics step whatever the step's phase.
            EngineLoop.Run(3);

            // The round shoots bees or bears (odd or even pegs); each peg's click passes its own place in the pool.
            int wanted = (bool)Get(panel, "shootOnlyBees") ? 1 : 0;
            int Slot(Image peg) => Array.IndexOf(pegs, peg);
            var right = pegs.Where((p, i) => i % 2 == wanted).ToArray();
            var wrong = pegs.First(p => Array.IndexOf(pegs, p) % 2 != wanted);
            Assert.True(right[0].rectTransform.anchoredPosition.x > 0);
            Assert.Equal(-90f, wrong.rectTransform.anchoredPosition.x);

            // A click on the wrong kind leaves the score at 0; the wanted peg clicked twice below
            // counts once.
            panel.OnTargetClicked(Slot(wrong));
            Assert.Contains("<b>0</b>", score.text);
            panel.OnTargetClicked(Slot(right[0]));
            panel.OnTargetClicked(Slot(right[0]));
            Assert.Contains("<b>1</b>", score.text);
            // Ten frames on, the hit peg has dropped below 0, as a falling target.
            EngineLoop.Run(10);
            Assert.True(right[0].rectTransform.anchoredPosition.y < 0);

            // The eleven remaining wanted pegs bring the hits to twelve, the count that completes
            // the task.
            foreach (var peg in right.Skip(1)) panel.OnTargetClicked(Slot(peg));
            Assert.Contains("<b>12</b>", score.text);
            Assert.True(go.GetComponent<Task>().IsComplete);
            Frames.Wait(0.5f);
            Assert.False(go.activeSelf);
            kit.NoErrors();
        }
    

        [Fact]
        public void DuckTankABallOnTheTargetDropsTheBoardAndDunksTheDuckWhoComesBackAMissLeavesTheBoardUpAndTheBallReturns()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<DuckTank_IO>(out var go);
            var owner = typeof(DuckTank_IO);
            Sprite[] Sprites(int n) => Enumerable.Range(0, n).Select(_ => new Sprite()).ToArray();
            var strength = owner.GetNestedType("WindStrength", BindingFlags.NonPublic);
            // WindStrength is private, so the SerializableDictionary type is built at run time
            // with it as key; every strength gets six flag sprites.
            var flags = (System.Collections.IDictionary)Activator.CreateInstance(typeof(SerializableDictionary<,>).MakeGenericType(strength, typeof(SerializableArray<Sprite>)));
            foreach (object s in Enum.GetValues(strength)) flags[s] = new SerializableArray<Sprite>(Sprites(6));
            Set(panel, "flagSprites", flags);
            var ball = kit.Image("ball", go.transform);
            var board = kit.Image("board", go.transform);
            var duck = kit.Image("duck", board.transform);
            var tank = kit.Rect("tank", go.transform);
            var duckInTank = kit.Image("duck in tank", tank);
            duckInTank.gameObject.AddComponent<HorizontalLayoutGroup>();
            foreach (var (field, value) in new (string, object)[] { ("ball", ball), ("flagSprite", kit.Image("flag", go.transform)), ("crosshair", kit.Image("crosshair", go.transform)),
                ("sittingBoard", board), ("duck", duck), ("splash", kit.Image("splash", go.transform)), ("duckInTank", duckInTank),
                ("sittingBoardUp", new Sprite { name = "up" }), ("sittingBoardDown", new Sprite { name = "down" }), ("splashSprites", Sprites(8)), ("bubbleSprites", Sprites(8)),
                ("bubbles", Structs(owner, "Bubble", 0, _ => null)), ("ballHitSfxs", new[] { new AudioClip() }),
                ("throwingCurve", AnimationCurve.Linear(0, 1, 1, 1)), ("fallingCurve", AnimationCurve.Linear(0, 1, 1, 1)), ("hitCurve", AnimationCurve.Linear(0, 1, 1, 1)) })
                Set(panel, field, value);
            go.SetActive(true);

            // A throw from x 0 is the miss case: the board stays up, and 300 frames later the ball
            // is back at its start of -470 with the duck still on the board and the task open.
            ball.rectTransform.localPosition = new Vector3(0, -470);
            panel.ThrowBall();
            Assert.Equal("up", board.sprite.name);
            EngineLoop.Run(300);
            Assert.Equal(-470f, ball.rectTransform.localPosition.y);
            Assert.Same(board.transform, duck.transform.parent);
            Assert.False(go.GetComponent<Task>().IsComplete);

            // From x 150 the throw hits: the board drops and is found at x 150.
            ball.rectTransform.localPosition = new Vector3(150, -470);
            panel.ThrowBall();
            Assert.Equal("down", board.sprite.name);
            Assert.Equal(150f, board.rectTransform.localPosition.x);
            // The duck reaches the tank within 600 frames; 80 frames on, the tank duck shows in
            // white, and 150 more bring the duck back onto a raised board, hide the tank duck and
            // complete the task.
            Assert.True(HostRun.RunUntil(() => duck.transform.parent == tank, 600));
            EngineLoop.Run(80);
            Assert.Equal(Color.white, duckInTank.color);
            EngineLoop.Run(150);
            Assert.Same(board.transform, duck.transform.parent);
            Assert.Equal("up", board.sprite.name);
            Assert.Equal(Color.clear, duckInTank.color);
            Assert.True(go.GetComponent<Task>().IsComplete);
            kit.NoErrors();
        }
    

        [Fact]
        public void TicketBoothAHeldTicketShowsItsCopyAndTheDepositedTicketRipsSinksRisesAndCompletesTheTask()
        {
            using var kit = new PanelKit();
            // The panel sits under a booth rect, where a frame after opening an image named
            // Draggable Ticket is looked up among the booth's children.
            var booth = kit.Rect("booth");
            var panel = kit.Panel<TicketBooth_IO>(out var go);
            go.transform.SetParent(booth, false);
            var ticket = kit.Image("ticket", go.transform);
            ticket.sprite = new Sprite { name = "full" };
            Set(panel, "ticketObj", ticket);
            Set(panel, "boothMask", kit.Image("mask", go.transform));
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            Set(panel, "cursorType", CursorType.Outline);
            Set(panel, "ticketFull", ticket.sprite);
            Set(panel, "ticketRipped", new Sprite { name = "ripped" });
            go.SetActive(true);
            EngineLoop.Run(1);
            var held = booth.Find("Draggable Ticket").GetComponent<Image>();
            var task = go.GetComponent<Task>();

            // Picking up shows the held copy, which takes raycasts; releasing hides it and leaves
            // the original ticket raycastable.
            panel.PickUpTicket();
            Assert.True(held.enabled && held.raycastTarget);
            panel.ReleaseTicket();
            Assert.False(held.enabled);
            Assert.True(ticket.raycastTarget);

            panel.PickUpTicket();
            // A deposit after a pickup rips the ticket and hides the held copy; 20 frames on, the
            // ticket has sunk below 0.
            panel.DepositTicket();
            Assert.Equal("ripped", ticket.sprite.name);
            Assert.False(held.enabled);
            EngineLoop.Run(20);
            Assert.True(ticket.rectTransform.anchoredPosition.y < 0);
            // A pickup while the ripped ticket moves leaves it ripped.
            panel.PickUpTicket();
            Assert.Equal("ripped", ticket.sprite.name);
            Assert.False(task.IsComplete);
            // By 1.5 s the ticket is back at zero, the task complete and the panel closed.
            Frames.Wait(1.5f);
            Assert.Equal(Vector2.zero, ticket.rectTransform.anchoredPosition);
            Assert.True(task.IsComplete);
            Assert.False(go.activeSelf);
            kit.NoErrors();
        }
    

        [Fact]
        public void WheelOfEffectsSpinsOnlyWithATicketAndAnAnswerFromTheServerWithoutOneTheErrorDialogueShows()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<WheelOfEffects_IO>(out var go);
            var wheel = kit.Image("wheel", go.transform);
            wheel.fillAmount = 0f;
            var spin = kit.Add<Button>("spin", go.transform);
            var tickets = kit.Text("tickets", go.transform);
            Set(panel, "wheel", wheel);
            Set(panel, "spinFunction", new ExponentialSpinFunction());
            Set(panel, "spinButton", spin);
            Set(panel, "ticketDisplay", tickets);
            // The carnival handler and the dialogue manager are reached through their Instance;
            // the test sets the handler's ticket count and puts it back to 0 at the end.
            var carnival = CarnivalHandler.Instance;
            kit.Keep(carnival.gameObject);
            kit.Keep(DialogueTriggerManager.Instance.gameObject);
            DialogueData shown = null;
            // The dialogue event records what is shown, so null means no dialogue appeared.
            DialogueTriggerManager.Instance.OnDialogueTriggered += d => shown = d;
            carnival.DeserializedServerData.tickets = 0;
            go.SetActive(true);
            Assert.Equal("Tickets: 0", tickets.text);

            // With no tickets an attempt shows nothing; with one, no server answers here, so the
            // error dialogue shows and the wheel and spin button stay as they were.
            panel.AttemptToSpinWheel();
            Assert.Null(shown);
            carnival.DeserializedServerData.tickets = 1;
            panel.AttemptToSpinWheel();
            Assert.Contains("Error in Spinning Wheel", shown.dialogueText);
            EngineLoop.Run(5);
            Assert.Equal(0f, wheel.fillAmount);
            Assert.True(spin.gameObject.activeSelf);

            // SpinWheel is called with an effect as the server's answer would supply it; the
            // button hides, and five frames later the wheel has started to fill.
            panel.SpinWheel(EWheelEffects.GainTickets);
            Assert.False(spin.gameObject.activeSelf);
            EngineLoop.Run(5);
            Assert.True(wheel.fillAmount > 0f);
            // ClosePanel takes a frame to deactivate the panel.
            panel.ClosePanel();
            EngineLoop.Run(1);
            Assert.False(go.activeSelf);
            carnival.DeserializedServerData.tickets = 0;
            kit.NoErrors();
        }
    

        [Fact]
        public void RingTossAWrongStatueDealsANewRingAndTheMatchingStatueTakesTheRingAndRises()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<RingToss_IO>(out var go);
            var owner = typeof(RingToss_IO);
            // Twelve symbols with matching red-ramp colours, seven statues each with a nemes and a
            // symbol image, and seven rings.
            var symbols = Enumerable.Range(0, 12).Select(i => new Sprite { name = "symbol" + i }).ToArray();
            var colors = Enumerable.Range(0, 12).Select(i => new Color(i / 12f, 0, 0, 1)).ToArray();
            var statues = Enumerable.Range(0, 7).Select(i => kit.Image("statue" + i, go.transform)).ToArray();
            Set(panel, "statues", Structs(owner, "RingStatue", 7, i => Struct(owner, "RingStatue", ("statue", statues[i]), ("nemes", kit.Image("nemes" + i, go.transform)), ("symbol", kit.Image("symbol" + i, go.transform)))));
            Set(panel, "rings", Enumerable.Range(0, 7).Select(i => kit.Image("ring" + i, go.transform)).ToArray());
            var ringSymbol = kit.Image("ring symbol", go.transform);
            var ringParent = kit.Rect("ring parent", go.transform);
            // The ring parent starts hidden; 1.1 s after opening it shows, dealt the first symbol.
            ringParent.gameObject.SetActive(false);
            Set(panel, "ringSymbol", ringSymbol);
            Set(panel, "ringParent", ringParent.transform);
            Set(panel, "symbols", symbols);
            Set(panel, "colors", colors);
            Set(panel, "canvas", kit.Add<Canvas>("canvas"));
            go.SetActive(true);
            Frames.Wait(1.1f);
            Assert.True(ringParent.gameObject.activeSelf);
            Assert.Same(symbols[0], ringSymbol.sprite);

            // A wrong statue: the ring is dealt again with a random symbol, and the matching statue is the new symbol's.
            panel.PickStatue(5);
            // Entry 0 of randomStepIndices now names the symbol just dealt, and so the statue that
            // takes it.
            int dealt = ((int[])Get(panel, "randomStepIndices"))[0];
            Assert.Same(symbols[dealt], ringSymbol.sprite);
            Assert.True(ringParent.gameObject.activeSelf);

            panel.PickStatue(dealt);
            Assert.False(ringParent.gameObject.activeSelf);
            // After the match the ring hides, and eight seconds later statue 0 has risen 6.53,
            // compared to two decimal places.
            float rest = statues[0].rectTransform.anchoredPosition.y;
            Frames.Wait(8f);
            Assert.Equal(rest + 6.53f, statues[0].rectTransform.anchoredPosition.y, 2);

            // The next ring is dealt on each statue in turn; the seventh ring on its statue completes the task.
            var task = go.GetComponent<Task>();
            // Steps 1 to 6 each pick the statue that randomStepIndices names for that step; with
            // step 0 that makes seven rings, after which the task is complete.
            for (int step = 1; step < 7; step++)
            {
                Assert.True(ringParent.gameObject.activeSelf);
                Assert.False(task.IsComplete);
                panel.PickStatue(((int[])Get(panel, "randomStepIndices"))[step]);
                Frames.Wait(8f);
            }
            Assert.True(task.IsComplete);
            kit.NoErrors();
        }
    }
}
