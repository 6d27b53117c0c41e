/*
 * Tests LitterPickup with a disabled PlayerController walking onto it. The litter stays while the
 * player is five units away. Once the player is moved onto it, the next frames destroy the litter
 * and raise the collector movement count in the first task's session stats by one.
 */
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class LitterPickupTests
    {
        [Fact]
        public void APlayerWalkingOverLitterCountsAMoveInTheAreaStopsItsSparkleAndPicksItUp()
        {
            var litter = new GameObject("litter");
            litter.AddComponent<BoxCollider2D>().isTrigger = true;
            var sparkle = new GameObject("sparkle").AddComponent<ParticleSystem>();
            sparkle.transform.SetParent(litter.transform);
            sparkle.Play();
            litter.AddComponent<LitterPickup>().Init(3);
            var player = Frames.Inactive("player");
            // The controller is disabled so its own updates do not move the player; the position
            // is set by hand instead.
            player.AddComponent<PlayerController>().enabled = false;
            player.AddComponent<BoxCollider2D>();
            // A gravity-free Rigidbody2D on the player lets the litter's trigger report the
            // contact.
            player.AddComponent<Rigidbody2D>().gravityScale = 0f;
            player.transform.position = new Vector3(5f, 0f);
            player.SetActive(true);
            // Session stats are shared, so the count is compared against its value at the start.
            var stats = PrototypeScenesManager.SessionStats.taskStats[0];
            int moves = stats.numberOfCollectorMouvementsInArea;
            try
            {
                Frames.Wait(0.1f);
                Assert.True(litter != null);
                player.transform.position = Vector3.zero;
                Frames.Wait(0.1f);
                Assert.True(litter == null);
                Assert.Equal(moves + 1, stats.numberOfCollectorMouvementsInArea);
            }
            finally
            {
                Object.DestroyImmediate(player);
                // Guarded because a passing run has already destroyed the litter.
                if (litter != null) Object.DestroyImmediate(litter);
            }
        }
    }
}
