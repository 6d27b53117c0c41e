/*
 * Checks the splash effect of a water trigger. A player tagged Player and marked underwater moves
 * through a trigger six units square. The two splash objects under its feet turn on while it
 * moves, off when it stops, and off again once it leaves the trigger. The feet sit under the
 * player's fifth child, so five empty children come first to give that index.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class WalkingSplashTriggerTests
    {
        [Fact]
        public void APlayerWalkingUnderwaterThroughTheTriggerSplashesStandingStillStopsItAndLeavingClearsIt()
        {
            var water = new GameObject("water");
            water.AddComponent<BoxCollider2D>().isTrigger = true;
            water.GetComponent<BoxCollider2D>().size = new Vector2(6, 6);
            water.AddComponent<WalkingSplashTrigger>();
            var players = new GameObject("players");
            var player = new GameObject("player") { tag = "Player" };
            player.transform.SetParent(players.transform);
            player.transform.position = new Vector3(-1, 0);
            var body = player.AddComponent<Rigidbody2D>();
            // With no gravity, the velocity set below is the only motion.
            body.gravityScale = 0;
            player.AddComponent<CapsuleCollider2D>();
            player.AddComponent<ForegroundController>().IsUnderwater = true;
            for (int i = 0; i < 5; i++) new GameObject("part" + i).transform.SetParent(player.transform);
            var feet = new GameObject("feet");
            feet.transform.SetParent(player.transform.GetChild(4));
            var splashes = new[] { new GameObject("splash left"), new GameObject("splash right") };
            foreach (var splash in splashes) { splash.transform.SetParent(feet.transform); splash.SetActive(false); }

            body.linearVelocity = new Vector2(1, 0);
            Frames.Wait(0.2f);
            Assert.All(splashes, s => Assert.True(s.activeSelf));

            body.linearVelocity = Vector2.zero;
            Frames.Wait(0.1f);
            Assert.All(splashes, s => Assert.False(s.activeSelf));

            body.linearVelocity = new Vector2(1, 0);
            Frames.Wait(0.2f);
            Assert.All(splashes, s => Assert.True(s.activeSelf));
            // Moving the body to x 20 puts it well outside the six-unit trigger at the origin,
            // which should clear the splashes.
            body.position = new Vector2(20, 0);
            Frames.Wait(0.1f);
            Assert.All(splashes, s => Assert.False(s.activeSelf));
        }
    }
}
