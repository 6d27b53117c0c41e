/*
 * Builds MQSidePanel, CCClown under a CarnyCommand_IO and MQVehicle by reflection on inactive
 * objects, runs the engine frame by frame, and reads their digits, counters, positions and events.
 * The side panel facts check the clock and score counting down and the timer event firing once per
 * length. The clown facts check a kill by click, a loss or despawn at the ground 25.2 over the
 * carts, and the death after a fall. The vehicle fact checks that it is put away only at the far
 * edge. Each fact uses a PanelKit and ends with kit.NoErrors().
 */
using System.Collections.Generic;
using System.Linq;
using Prefabs.UI.Task_Panels.Arcade.CarnyCommand;
using Prefabs.UI.Task_Panels.Arcade.MadQuacks;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Prefabs
{
    public class ArcadeSidePanelAndMoverTests
    {
        [Fact]
        public void MadQuacksSidePanelCountsTheClockDownAndTheScoreDownToZeroOnItsDigits()
        {
            using var kit = new PanelKit();
            var go = kit.Keep(Frames.Inactive("side panel"));
            var side = go.AddComponent<MQSidePanel>();
            var bonus = kit.Keep(Frames.Inactive("bonus items")).AddComponent<MQBonusItems>();
            var font = new Utilities.SerializableDictionary<char, Sprite>();
            // Each digit maps to a sprite named by that digit, so Shown reads the slots back as a
            // string, with - for an empty slot.
            foreach (var c in "0123456789") font[c] = new Sprite { name = c.ToString() };
            var timer = new[] { kit.Image("t0", go.transform), kit.Image("t1", go.transform) };
            var score = new[] { kit.Image("s0", go.transform), kit.Image("s1", go.transform), kit.Image("s2", go.transform) };
            string Shown(UnityEngine.UI.Image[] slots) => string.Concat(slots.Select(s => s.sprite?.name ?? "-"));
            Set(side, "timerFont", font);
            Set(side, "bonusItems", bonus);
            Set(side, "scoreSlots", score);
            Set(side, "bounsItemSlots", new UnityEngine.UI.Image[0]);
            Set(side, "timerSlots", timer);
            Set(side, "timerNeedle", kit.Image("needle", go.transform));
            // Two default needle stages, in an array built through reflection from the field's own
            // element type.
            Set(side, "timerNeedleStages", System.Array.CreateInstance(Type(side, "timerNeedleStages").GetElementType(), 2));
            // A score of 30 goes over three score slots and a two-second clock over two timer
            // slots.
            Set(side, "startingScore", 30u);
            Set(side, "timerLength", 2u);
            go.SetActive(true);
            Assert.Equal(2u, side.GetRemainingTime());

            // Each physics step takes a point off the score; the clock's digits change once a whole second went by.
            for (int i = 0; i < 200 && side.GetRemainingTime() == 2; i++) EngineLoop.RunFrame();
            Assert.Equal(1u, side.GetRemainingTime());
            Assert.Equal("01", Shown(timer));
            var left = int.Parse(Shown(score));
            // The score has lost at least one point but has not dropped below zero.
            Assert.InRange(left, 0, 29);

            // Run out, the clock shows 00 and the score stops at 000 rather than wrapping round.
            for (int i = 0; i < 400 && side.GetRemainingTime() > 0; i++) EngineLoop.RunFrame();
            // Three more frames after the clock reaches 0 let the digits catch up before they are
            // read.
            EngineLoop.Run(3);
            Assert.Equal("00", Shown(timer));
            Assert.Equal("000", Shown(score));
            kit.NoErrors();
        }

        [Fact]
        public void MadQuacksSidePanelTakesAPointASecondAndRunsOutOfTimeOnceAfterItsLength()
        {
            using var kit = new PanelKit();
            var go = kit.Keep(Frames.Inactive("side panel"));
            var side = go.AddComponent<MQSidePanel>();
            Set(side, "timerFont", new Utilities.SerializableDictionary<char, Sprite>());
            Set(side, "bonusItems", kit.Keep(Frames.Inactive("bonus items")).AddComponent<MQBonusItems>());
            Set(side, "scoreSlots", new UnityEngine.UI.Image[0]);
            Set(side, "bounsItemSlots", new UnityEngine.UI.Image[0]);
            Set(side, "timerSlots", new UnityEngine.UI.Image[0]);
            Set(side, "timerNeedle", kit.Image("needle", go.transform));
            // Four default needle stages this time; the timer and score slots are empty arrays, so
            // nothing is drawn.
            Set(side, "timerNeedleStages", System.Array.CreateInstance(Type(side, "timerNeedleStages").GetElementType(), 4));
            Set(side, "startingScore", 30u);
            // One second between decreases: at 1.5 seconds one point is gone, taking 30 down to
            // 29.
            Set(side, "numberOfSecondsBetweenScoreDecrease", 1u);
            Set(side, "timerLength", 2u);
            int ended = 0;
            side.OnMQTimerEvent += e => ended++;
            go.SetActive(true);

            // Halfway through its two seconds: a point off the score, time left.
            Frames.Wait(1.5f);
            Assert.Equal(29u, (uint)Get(side, "score"));
            Assert.Equal(0, ended);

            // Past them the time has run out, once; a new round has its whole length again.
            Frames.Wait(1.5f);
            Assert.Equal(1, ended);
            side.ResetTimers();
            // After ResetTimers, 1.5 seconds fall inside the new two seconds, so the count stays
            // at 1.
            Frames.Wait(1.5f);
            Assert.Equal(1, ended);
            kit.NoErrors();
        }
            [Fact]
        public void CarnyCommandClownFallsTillTheGroundWhereItIsLostUnlessAClickKillsItFirst()
        {
            using var kit = new PanelKit();
            var master = kit.Keep(Frames.Inactive("carny command")).AddComponent<CarnyCommand_IO>();
            var carts = kit.Rect("carts");
            // Carts at -100 put the ground at -74.8; with a fall of 10 a step, the clown ends
            // between -84.8 and -74.8.
            carts.localPosition = new Vector3(0, -100, 0);
            Set(master, "cartLayer", carts);
            var heard = new List<(CCClown.ClownEvents, byte)>();
            // Builds the clown with the given index, one falling and one dead sprite and a fall of
            // 10, adds its events to heard, and activates it last.
            CCClown Clown(byte index)
            {
                var go = kit.Keep(Frames.Inactive("clown " + index));
                var clown = go.AddComponent<CCClown>();
                Set(clown, "master", master);
                Set(clown, "body", kit.Image("body", go.transform));
                Set(clown, "fallingAnimation", new[] { new Sprite { name = "falling" } });
                Set(clown, "deadAnimation", new[] { new Sprite { name = "dead" } });
                Set(clown, "index", index);
                Set(clown, "fallSpeed", 10f);
                clown.OnClownEvent += (e, i) => heard.Add((e, i));
                go.SetActive(true);
                return clown;
            }
            var shot = Clown(3);
            var missed = Clown(4);

            // A click kills a floating clown once; it is no longer lost at the ground.
            var button = shot.GetComponentInChildren<UnityEngine.UI.Button>();
            button.onClick.Invoke();
            // The second click on the same clown adds nothing: a clown is killed only once.
            button.onClick.Invoke();
            Assert.Equal(new[] { (CCClown.ClownEvents.Kill, (byte)3) }, heard);

            // The other falls its speed a physics step; at the ground (25.2 over the carts) it is lost, then despawned.
            for (int i = 0; i < 100 && heard.Count == 1; i++) EngineLoop.RunFrame();
            // Lose comes before Despawn for the missed clown, and both carry its index.
            Assert.Equal(new[] { (CCClown.ClownEvents.Lose, (byte)4), (CCClown.ClownEvents.Despawn, (byte)4) }, heard.Skip(1).Take(2));
            Assert.True(missed.Position.y <= -74.8f && missed.Position.y > -84.8f);
            Assert.Equal(Clown_IO.ClownState.InCart, missed.CurrentClownState);
            // The shot clown raises no event but its Kill within these frames.
            Assert.DoesNotContain(heard, h => h.Item2 == 3 && h.Item1 != CCClown.ClownEvents.Kill);
            kit.NoErrors();
        }

        [Fact]
        public void CarnyCommandAClownKilledInTheAirFallsToTheGroundPlaysItsDeathAndIsDespawned()
        {
            using var kit = new PanelKit();
            var master = kit.Keep(Frames.Inactive("carny command")).AddComponent<CarnyCommand_IO>();
            var carts = kit.Rect("carts");
            carts.localPosition = new Vector3(0, -100, 0);
            Set(master, "cartLayer", carts);
            var go = kit.Keep(Frames.Inactive("clown"));
            var clown = go.AddComponent<CCClown>();
            Set(clown, "master", master);
            Set(clown, "body", kit.Image("body", go.transform));
            Set(clown, "fallingAnimation", new[] { new Sprite { name = "falling" } });
            Set(clown, "deadAnimation", new[] { new Sprite { name = "dead" } });
            Set(clown, "index", (byte)5);
            Set(clown, "fallSpeed", 10f);
            var heard = new List<(CCClown.ClownEvents, byte)>();
            clown.OnClownEvent += (e, i) => heard.Add((e, i));
            go.SetActive(true);

            // Clicked, it is killed; it falls on to the ground (25.2 over the carts), shows its death there and is despawned, not lost.
            go.GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
            // Frames run until a second event arrives, at most 120.
            for (int i = 0; i < 120 && heard.Count < 2; i++) EngineLoop.RunFrame();
            Assert.Equal(new[] { (CCClown.ClownEvents.Kill, (byte)5), (CCClown.ClownEvents.Despawn, (byte)5) }, heard);
            Assert.True(clown.Position.y <= -74.8f && clown.Position.y > -84.8f);
            // The body ends on the dead sprite, read back through reflection.
            Assert.Equal("dead", ((UnityEngine.UI.Image)Get(clown, "body")).sprite.name);
            Assert.Equal(Clown_IO.ClownState.InCart, clown.CurrentClownState);
            kit.NoErrors();
        }
    
        [Fact]
        public void MadQuacksVehicleDrivesAcrossTheBoardAndIsPutAwayAtTheFarEdgeOnlyAfterTheMiddle()
        {
            using var kit = new PanelKit();
            var board = kit.Rect("board");
            // The vehicle is a child rect of the board, kept inactive while its image, speed of 1
            // and rightward direction are set.
            var go = kit.Rect("vehicle", board).gameObject;
            go.SetActive(false);
            var image = go.AddComponent<UnityEngine.UI.Image>();
            var vehicle = go.AddComponent<MQVehicle>();
            Set(vehicle, "imageObject", image);
            Set(vehicle, "speed", 1f);
            Set(vehicle, "direction", Vector3.right);
            // Its id is 7, so every event it raises carries 7 as a byte.
            vehicle.SetID(7);
            var heard = new List<(MQVehicle.VehicleEvents, byte)>();
            vehicle.OnVehicleEvent += (e, id) => heard.Add((e, id));
            go.transform.localPosition = new Vector3(-20, 0, 0);
            go.SetActive(true);
            // Initialize is called after activation, with the vehicle already at x -20, left of
            // the board.
            vehicle.Initialize();

            // Out beyond the left edge it is not put away: it drives right a unit a physics step.
            EngineLoop.Run(3);
            Assert.Empty(heard);
            Assert.True(go.transform.localPosition.x > -20f);
            // Driven on until the first event, bounded at 300 frames; from -20 at one unit a step,
            // that is about 35 steps.
            for (int i = 0; i < 300 && heard.Count == 0; i++) EngineLoop.RunFrame();
            Assert.Equal(new[] { (MQVehicle.VehicleEvents.HitMapEdge, (byte)7) }, heard);
            // The edge is hit between x 15 and 16, and the vehicle has deactivated itself there.
            Assert.InRange(go.transform.localPosition.x, 15f, 16f);
            Assert.False(go.activeSelf);
            kit.NoErrors();
        }
    }
}
