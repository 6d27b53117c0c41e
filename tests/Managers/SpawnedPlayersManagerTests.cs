/*
 * Checks that SpawnedPlayersManager.AddSpawnedPlayer lists the handler under its id and records a
 * pose through PlayerPoseManager. The pose holds the movement state and, under "planeProp", the
 * plane object taken from a FlightEffects child. Unity's error log is captured to check that a
 * plain player logs nothing. Once an Inventory sits under the player's ItemReferences, adding the
 * player again must log an error naming the inventory.
 */
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using UnityEngine;
using Xunit;

namespace Tests.Managers
{
    public class SpawnedPlayersManagerTests
    {
        [Fact]
        public void ASpawnedPlayerIsListedWithItsPoseAndItsPlaneButNeverAnInventory()
        {
            var manager = new GameObject("spawned players").AddComponent<SpawnedPlayersManager>();
            var player = new GameObject("spawned player").AddComponent<SpawnedPlayerHandler>();
            player.gameObject.AddComponent<MovementController>().SetCurrentState(MovementController.MovementState.Flying);
            // FlightEffects is parented under the player, so the manager can reach it from the
            // handler; its planeProp is the object expected in the pose.
            var flight = Frames.Inactive("flight").AddComponent<FlightEffects>();
            flight.transform.SetParent(player.transform);
            flight.planeProp = new GameObject("plane");
            var items = new GameObject("items").AddComponent<ItemReferences>();
            items.transform.SetParent(player.transform);
            string error = null;
            // Keeps only the text of the last Error-level message; warnings and plain logs are
            // ignored.
            Application.LogCallback log = (text, stack, type) => { if (type == LogType.Error) error = text; };
            Application.logMessageReceived += log;
            try
            {
                manager.AddSpawnedPlayer("goose-1", 5, player);
                Assert.Same(player, manager.spawnedPlayers["goose-1"]);
                Assert.Equal(MovementController.MovementState.Flying, PlayerPoseManager.GetPoseInfo("goose-1").State);
                Assert.Same(flight.planeProp, PlayerPoseManager.GetPoseInfo("goose-1").ExtAsset["planeProp"]);
                Assert.Null(error);

                items.gameObject.AddComponent<Inventory>();
                // The same id is added a second time; the only change from the first call is the
                // Inventory.
                manager.AddSpawnedPlayer("goose-1", 5, player);
                Assert.Contains("inventory", error);
            }
            finally
            {
                // The handler is removed first, so messages logged later are not captured here.
                Application.logMessageReceived -= log;
                // planeProp has no parent, so it is destroyed on its own next to the two root
                // objects.
                foreach (var obj in new Object[] { manager.gameObject, player.gameObject, flight.planeProp }) Object.DestroyImmediate(obj);
            }
        }
    }
}
