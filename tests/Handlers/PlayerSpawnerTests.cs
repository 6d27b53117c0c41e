/*
 * Checks how the spawner picks a lobby start point from four fixed slots. It returns the first
 * slot that no registered player has as spawn position, moved one unit down. When every slot is
 * taken it returns (-9999, -9999).
 */
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using Xunit;

namespace Tests.Handlers
{
    public class PlayerSpawnerTests
    {
        [Fact]
        public void ALobbyPlayerGetsTheFirstFreeSlotOneUnitDownAndNoneWhenAllFourAreTaken()
        {
            var spawner = new GameObject("spawner").AddComponent<PlayerSpawner>();
            var slots = new[] { new Vector2(-.6f, 444.5f), new Vector2(-.2f, 442.8f), new Vector2(.2f, 444.5f), new Vector2(.6f, 442.8f) };
            var players = new PlayerController[4];
            try
            {
                for (int i = 0; i < 4; i++)
                {
                    var go = new GameObject("p" + i);
                    go.SetActive(false);
                    players[i] = go.AddComponent<PlayerController>();
                }
                // Slots 0 and 2 are taken, so slot 1 at (-0.2, 442.8) is the first free one and
                // the expected point is (-0.2, 441.8).
                players[0].SpawnPos = slots[0];
                players[1].SpawnPos = slots[2];
                PlayerController.PlayerControllers["p0"] = players[0];
                PlayerController.PlayerControllers["p1"] = players[1];
                Assert.Equal(slots[1] + Vector2.down, spawner.GetPlayerLobbyStartPos());

                players[2].SpawnPos = slots[1];
                players[3].SpawnPos = slots[3];
                PlayerController.PlayerControllers["p2"] = players[2];
                PlayerController.PlayerControllers["p3"] = players[3];
                Assert.Equal(new Vector2(-9999, -9999), spawner.GetPlayerLobbyStartPos());
            }
            finally
            {
                // The player table is static, so every entry is removed and every object destroyed
                // even if an assertion fails.
                for (int i = 0; i < 4; i++)
                {
                    PlayerController.PlayerControllers.Remove("p" + i);
                    if (players[i] != null) Object.DestroyImmediate(players[i].gameObject);
                }
                Object.DestroyImmediate(spawner.gameObject);
            }
        }
    }
}
