using GooseGoosePlugin.Engine.AI;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Photon.Pun;
using System.Linq;
using System.Reflection;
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
                // Baseline for the kitchen's path revision; each assertion below counts from it.
                int revision = InstanceManager.RaycastManager.GetPathRevision("kitchen");
                // Despawning for a player upgrade is expected to keep the table entry pointing at
                // this bot and to raise the kitchen's revision by exactly one.
                bot.Despawn(EAIStopReason.PLAYER_UPGRADE, false);
                Assert.Same(bot, PlayableEntity.PlayableEntities["bot-1"]);
                Assert.Equal(revision + 1, InstanceManager.RaycastManager.GetPathRevision("kitchen"));

                // With the stroller on the same object despawned as dead, the bot's despawn with
                // NONE is expected to remove its entry without raising the revision a second time.
                stroller.Despawn(EAIStopReason.DEAD, false);
                bot.Despawn(EAIStopReason.NONE, false);
                Assert.False(PlayableEntity.PlayableEntities.ContainsKey("bot-1"));
                Assert.Equal(revision + 1, InstanceManager.RaycastManager.GetPathRevision("kitchen"));
            }
            finally
            {
                // The table is static and outlives this test, so the key is removed here even when
                // an assertion has failed.
                PlayableEntity.PlayableEntities.Remove("bot-1");
                Object.DestroyImmediate(holder);
                Object.DestroyImmediate(maps.gameObject);
            }
        }

        [Fact]
        public void AnOwnedBotOutOfSightCloseToOneRemotePlayerIsPinnedThoughAnotherIsFar()
        {
            var go = new GameObject("bot");
            go.SetActive(false);
            var bot = go.AddComponent<AIControllerSpotter>();
            var view = go.AddComponent<PhotonView>();
            view.IsVisible = false;
            Set(bot, "photonView", view);
            var body = go.AddComponent<Rigidbody2D>();
            Set(bot, "rigidBody", body);
            // Player 0 stands 1 unit from the bot at (2,0), inside this 5-unit radius. Player 1
            // stands 48 units away, outside it.
            Set(bot, "networkDistanceActivator", 5f);
            body.position = new Vector2(2f, 0f);
            var players = new[] { 3f, 50f }.Select((x, i) =>
            {
                var p = new GameObject("player" + i);
                p.SetActive(false);
                p.transform.position = new Vector3(x, 0f, 0f);
                var player = p.AddComponent<PlayerController>();
                Set(player, "photonView", p.AddComponent<PhotonView>());
                // Owner numbers one and two above the local actor's number make both players
                // remote.
                player.PhotonView.OwnerActorNr = PhotonNetwork.LocalPlayer.ActorNumber + 1 + i;
                PlayableEntity.PlayableEntities["remote-" + i] = player;
                return p;
            }).ToArray();
            try
            {
                // FixedUpdate is non-public on AIController, so it is invoked on the bot through
                // reflection.
                typeof(AIController).GetMethod("FixedUpdate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bot, null);
                // The body started at (2,0), and the test expects this one step to leave it at the
                // origin.
                Assert.Equal(Vector2.zero, body.position);
            }
            finally
            {
                PlayableEntity.PlayableEntities.Remove("remote-0");
                PlayableEntity.PlayableEntities.Remove("remote-1");
                foreach (var p in players) Object.DestroyImmediate(p);
                Object.DestroyImmediate(go);
            }
        }

        [Fact]
        public void ABotsProgressOnItsCurveIsTheWalkedShareOfTheChordOrMinusOneOffIt()
        {
            Vector2 a = Vector2.zero, b = new Vector2(5, 0), c = new Vector2(10, 0);
            // The first sample within 0.35 of (5,0) is at 4.7 of a 10-long chord.
            Assert.Equal(0.47f, AIController.EvaluateQuadraticPoint(a, b, c, new Vector2(5, 0)), 3);
            // This curve runs straight along the x axis, so (5,3) lies 3 units off it, beyond the
            // 0.35 reach, which gives -1.
            Assert.Equal(-1f, AIController.EvaluateQuadraticPoint(a, b, c, new Vector2(5, 3)));
            // Start and end are the same point, so the chord is zero long. For that curve the
            // expected result is 1, even for a point far from it.
            Assert.Equal(1f, AIController.EvaluateQuadraticPoint(a, b, a, new Vector2(50, 50)));
        }
    }
}
