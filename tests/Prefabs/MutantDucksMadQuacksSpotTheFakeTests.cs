/*
 * Tests one component each from three panels: the invasion ship's hit-and-death cycle, MadQuacks
 * moving and floating objects stepping each physics tick, and SpotTheFake darkening and relighting
 * its images. Each test builds its objects inactive, sets private fields with Set, activates them,
 * then calls methods or waits through frames.
 */
using System.Linq;
using InvasionOfMutantDucks_IO;
using Prefabs.UI.Task_Panels.Arcade.MadQuacks;
using Prefabs.UI.Task_Panels.Godzilla;
using Prefabs.UI.Task_Panels;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.Prefabs
{
    /// <summary>The panels under Prefabs written out from their skeletons, won through their own code.</summary>
    public class MutantDucksMadQuacksSpotTheFakeTests
    {
        [Fact]
        public void MutantDucksAShipHitToDeathStopsFiringPlaysItsDeathAndIsNoLongerHittableUntilItStartsAgain()
        {
            using var kit = new PanelKit();
            // The ship is built by hand, inactive until its fields are set. The death animator is
            // kept so the test can watch its object switch on.
            var go = kit.Rect("ship").gameObject;
            go.SetActive(false);
            go.AddComponent<Rigidbody2D>().gravityScale = 0;
            var ship = go.AddComponent<InvasionOfMutantDucks_IO_AgentPlayer>();
            Set(ship, "physicCollider", go.AddComponent<CircleCollider2D>());
            var death = kit.Add<Animator>("death", go.transform);
            Set(ship, "anim", death);
            Set(ship, "visuals", new[] { kit.Image("visual", go.transform) });
            Set(ship, "projectileMuzzles", new Transform[0]);
            // The level only gives InitPlayer a level whose player is this ship. It stays
            // inactive.
            var level = kit.Keep(Frames.Inactive("level")).AddComponent<InvasionOfMutantDucks_IO_Level>();
            Set(level, "player", ship);
            go.SetActive(true);
            // With lifeMax 2, the first Hit(1) leaves one life, and the ship still fires and can
            // be hit. The second Hit(1) kills it.
            var stats = new EntityStats { lifeMax = 2, speed = 1 };

            ship.InitPlayer(level, stats);
            Assert.False(death.gameObject.activeSelf);
            ship.StartFire();
            ship.Hit(1);
            Assert.True(ship.IsHittable());
            Assert.True(ship.IsFiring());
            Assert.False(death.gameObject.activeSelf);

            ship.Hit(1);
            Assert.False(ship.IsHittable());
            Assert.False(ship.IsFiring());
            Assert.True(death.gameObject.activeSelf);
            // Lets the death run for 1.2 s before InitPlayer restarts the ship, which hides the
            // death animator again and makes the ship hittable.
            Frames.Wait(1.2f);

            ship.InitPlayer(level, stats);
            Assert.False(death.gameObject.activeSelf);
            Assert.True(ship.IsHittable());
            kit.NoErrors();
        }

        [Fact]
        public void MadQuacksAMovingObjectStepsEachPhysicsTickShowingItsMovementFramesInTurn()
        {
            using var kit = new PanelKit();
            var go = kit.Keep(Frames.Inactive("car"));
            var mover = go.AddComponent<MQMovingObject>();
            var image = kit.Image("car image", go.transform);
            // The three sprites are named frame0 to frame2, so the test can read each frame's
            // index back from the shown name.
            var frames = Enumerable.Range(0, 3).Select(i => new Sprite { name = "frame" + i }).ToArray();
            Set(mover, "imageObject", image);
            Set(mover, "movementSprites", frames);
            Set(mover, "speed", 2f);
            mover.SetDirection(Vector3.right);
            go.SetActive(true);
            // A floating object on the river steps the same speed once a tick.
            var log = kit.Keep(Frames.Inactive("log"));
            var floating = log.AddComponent<MQFloatingObject>();
            var logImage = kit.Image("log image", log.transform);
            Set(floating, "imageObject", logImage);
            Set(floating, "speed", 2f);
            // A collider on a separate board fills the floating object's playerCollider field.
            Set(floating, "playerCollider", kit.Add<BoxCollider2D>("duck", kit.Rect("board", null, 4000, 4000)));
            floating.SetDirection(Vector3.right);
            log.SetActive(true);

            var seen = new System.Collections.Generic.List<string>();
            // Records the shown sprite's name after each fixed step, or null when none is shown.
            void Step() => seen.Add(image.sprite == null ? null : image.sprite.name);
            float x = image.transform.position.x, logX = logImage.transform.position.x;
            // finally unhooks Step, so it cannot outlive the test even when the wait throws.
            EngineLoop.FixedStepDone += Step;
            try { Frames.Wait(0.2f); }
            finally { EngineLoop.FixedStepDone -= Step; }
            // Each step shows the frame after the last one's.
            Assert.True(seen.Count >= 4);
            for (int i = 1; i < seen.Count; i++)
                Assert.Equal("frame" + (int.Parse(seen[i - 1].Substring(5)) + 1) % 3, seen[i]);
            Assert.True(image.transform.position.x > x);
            // The log moves exactly its speed of 2 per recorded step. Five steps, for example, put
            // it at logX + 10, checked to three decimals.
            Assert.Equal(logX + 2f * seen.Count, logImage.transform.position.x, 3);
            kit.NoErrors();
        }

        [Fact]
        public void SpotTheFakeItsBuildingDarkDarkensTheBackgroundAndItemsLitAgainWhite()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<SpotTheFake_IO>(out var go);
            var background = kit.Image("background", go.transform);
            var items = new[] { kit.Image("fake", go.transform), kit.Image("real", go.transform) };
            Set(panel, "background", background);
            Set(panel, "items", items);

            // true darkens the background and every item away from white, and false sets them all
            // back to white.
            panel.OnDestruction(true);
            Assert.NotEqual(Color.white, background.color);
            Assert.All(items, item => Assert.NotEqual(Color.white, item.color));
            panel.OnDestruction(false);
            Assert.Equal(Color.white, background.color);
            Assert.All(items, item => Assert.Equal(Color.white, item.color));
        }
    }
}
