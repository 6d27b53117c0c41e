/*
 * Checks two behaviours of the AI controllers. The first test shows how despawning changes the
 * shared PlayableEntities registry and the RaycastManager's path revision for the bot's room. It
 * builds a map whose current rooms include the kitchen, puts two controller components on one
 * inactive object and registers the spotter under its id. It undoes all of that in a finally
 * block, because the registry is static and outlives the test. The second test shows how
 * EvaluateQuadraticPoint scores a point against a curve.
 */
using GooseGoosePlugin.Engine.AI;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.AI
{
    public class AIControllerTests
    {
        [Fact]
        public void ADespawnedBotLeavesTheListOnlyWhenGoneAndItsRoomsPathsAreRecalculatedWhenItCouldBlockThem()
        {
            var maps = new GameObject("map").AddComponent<MapHandler>();
            maps.GetMap().currentRoomNames.Add("kitchen");
            var holder = new GameObject("bot");
            holder.SetActive(false);
            var bot = holder.AddComponent<AIControllerSpotter>();
            var stroller = holder.AddComponent<AIControllerStroller>();
            Set(bot, "id", "bot-1");
            bot.SetCurrentRoom("kitchen");
            PlayableEntity.PlayableEntities["bot-1"] = bot;
            try
            {
                // The revision is read before any despawn, so each later step can be checked as a
                // count of bumps from this baseline.
                int revision = InstanceManager.RaycastManager.GetPathRevision("kitchen");
                // Despawning the spotter alone, with PLAYER_UPGRADE, is expected to keep its
                // registry entry and to bump the kitchen's path revision exactly once.
                bot.Despawn(EAIStopReason.PLAYER_UPGRADE, false);
                Assert.Same(bot, PlayableEntity.PlayableEntities["bot-1"]);
                Assert.Equal(revision + 1, InstanceManager.RaycastManager.GetPathRevision("kitchen"));

                // Once the stroller on the same object has despawned too, the spotter's despawn
                // with NONE must drop the registry entry, and the revision must not move again.
                stroller.Despawn(EAIStopReason.DEAD, false);
                bot.Despawn(EAIStopReason.NONE, false);
                Assert.False(PlayableEntity.PlayableEntities.ContainsKey("bot-1"));
                Assert.Equal(revision + 1, InstanceManager.RaycastManager.GetPathRevision("kitchen"));
            }
            finally
            {
                PlayableEntity.PlayableEntities.Remove("bot-1");
                Object.DestroyImmediate(holder);
                Object.DestroyImmediate(maps.gameObject);
            }
        }

        [Fact]
        public void ABotsProgressOnItsCurveIsTheWalkedShareOfTheChordOrMinusOneOffIt()
        {
            Vector2 a = Vector2.zero, b = new Vector2(5, 0), c = new Vector2(10, 0);
            // The first sample within 0.35 of (5,0) is at 4.7 of a 10-long chord.
            Assert.Equal(0.47f, AIController.EvaluateQuadraticPoint(a, b, c, new Vector2(5, 0)), 3);
            // A point 3 units off the straight curve is near no sample, so the expected answer is
            // -1.
            Assert.Equal(-1f, AIController.EvaluateQuadraticPoint(a, b, c, new Vector2(5, 3)));
            // With the same start and end point the chord is zero long, and the expected result is
            // 1 even for a point far off the curve.
            Assert.Equal(1f, AIController.EvaluateQuadraticPoint(a, b, a, new Vector2(50, 50)));
        }
    }
}
