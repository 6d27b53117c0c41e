/*
 * Spawns sacrifice bells through the handler and triggers a bell by hand. The first test checks
 * that a round places a bell only when the handler's flag is on. It also checks that the spawn
 * spot and the variation pair up, and that clearing takes effect after one engine step. The second
 * test touches a bell twice with the same player. It checks that this raises the sacrifice flag
 * without sacrificing or revealing that player.
 */
using System.Linq;
using Handlers.GameHandlers.EventHandlers;
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class SacrificeBellHandlerTests
    {
        [Fact]
        public void WithTheBellOnTheMapARoundStartsWithABellAtOneOfItsSpotsAndClearingRemovesIt()
        {
            // The prefab stays inactive, and every count filters it out by reference.
            var prefab = Frames.Inactive("bell prefab").AddComponent<SacrificeBell>();
            prefab.gameObject.AddComponent<Animator>();
            var handler = new GameObject("bell handler").AddComponent<SacrificeBellHandler>();
            handler.prefab = prefab;
            handler.spawnPositions = new[] { new Vector3(1, 2), new Vector3(-4, 5) }.Select(p => { var spot = new GameObject("spot").transform; spot.position = p; return spot; }).ToArray();
            // Inactive objects are included, so a spawned bell counts whether or not it is active.
            SacrificeBell[] Bells() => Object.FindObjectsByType<SacrificeBell>(FindObjectsInactive.Include, FindObjectsSortMode.None).Where(b => b != prefab).ToArray();

            handler.StartRound();
            Assert.Empty(Bells());

            handler.isSacriceBellActive = true;
            handler.StartRound();
            var bell = Assert.Single(Bells());
            Vector3 first = handler.spawnPositions[0].position, other = handler.spawnPositions[1].position;
            // Spot and variation come as a pair: the first spot with variation 3 or 2, the second
            // spot only with 2.
            Assert.Contains((bell.transform.position, bell.Variation), new[] { (first, 3), (other, 2), (first, 2) });
            Assert.Equal(bell.Variation, bell.GetComponent<Animator>().GetInteger("variation"));

            // Asking for index 1 gives the second spot with variation 2, matching the pairing
            // above.
            handler.CreateBell(1);
            var second = Bells().Single(b => b != bell);
            Assert.Equal((handler.spawnPositions[1].position, 2), (second.transform.position, second.Variation));
            handler.ClearBell();
            // Clearing removes a bell only after an engine step, leaving one of the two.
            EngineLoop.Run(1);
            Assert.Single(Bells());
        }

        [Fact]
        public void APlayerWhoTouchesTheBellTwiceIsNotSacrificedAsTheirOwnPair()
        {
            var bell = new GameObject("bell").AddComponent<SacrificeBell>();
            var go = new GameObject("player");
            var view = go.AddComponent<Photon.Pun.PhotonView>();
            view.ViewID = 8301;
            go.AddComponent<BoxCollider2D>();
            var player = go.AddComponent<NewMain>();
            player.photonView = view;
            player.sacrificedBell = new GameObject("sacrificed bell").AddComponent<Animator>();
            player.sacrificedBell.gameObject.SetActive(false);
            try
            {
                bell.OnTriggerEnter2D(go.GetComponent<Collider2D>());
                bell.OnTriggerEnter2D(go.GetComponent<Collider2D>());
                Assert.False(player.sacrificedBell.gameObject.activeSelf);
                Assert.False(PlayerEventHandler.Instance.IsRevealed(8301));
                // The static sacrifice flag stays raised, so the finally block resets it for later
                // tests.
                Assert.True(AdventurerEventHandler.sacrificePlayers);
            }
            finally
            {
                AdventurerEventHandler.sacrificePlayers = false;
                Object.DestroyImmediate(player.sacrificedBell.gameObject);
                Object.DestroyImmediate(go);
                Object.DestroyImmediate(bell.gameObject);
            }
        }
    }
}
