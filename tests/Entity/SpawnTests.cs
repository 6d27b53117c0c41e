/*
 * Spawns a player through the map-scene helper in Photon offline mode. It then checks that every
 * registry resolves the spawned controller by its owner's user id or actor number. Despawn must
 * remove the player from both static dictionaries. The finally block clears the static registries
 * and singletons by hand, so later tests do not find this player still in place.
 */
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.GameManagers;
using Photon.Pun;
using UnityEngine;
using Xunit;

namespace Tests.Entity
{
    public class SpawnTests
    {
        [Fact]
        public void ASpawnedPlayerGoesByItsOwnersUserIdIsTheLocalEntityAndLeavesTheListsOnDespawn()
        {
            // Offline mode lets CreateRoom succeed at once with no server, and it gives
            // LocalPlayer a user id to key on.
            PhotonNetwork.OfflineMode = true;
            PhotonNetwork.CreateRoom("spawn-room");
            var game = new GameObject("game").AddComponent<GameManager>();
            var handler = new GameObject("handler").AddComponent<GameHandler>();
            var go = Frames.Inactive("player");
            // The id is read before spawning so that the finally block can remove it even if the
            // spawn throws.
            string userId = PhotonNetwork.LocalPlayer.UserId;
            try
            {
                // Spawned as the player prefab holds it.
                PlayerController player = Tests.Managers.MapScene.SpawnOn(go, PhotonNetwork.LocalPlayer);
                Assert.Equal(userId, player.UserID);
                // Each of these lookups must return the very same instance. Equal values are not
                // enough.
                Assert.True(PlayableEntity.TryGetEntity(userId, out PlayableEntity found));
                Assert.Same(player, found);
                Assert.Same(player, PlayableEntity.Instance);
                Assert.Same(player, PlayerController.LocalPlayerController);
                Assert.Same(player, PlayerManager.Instance.GetPlayer(PhotonNetwork.LocalPlayer.ActorNumber));

                // After Despawn the entity lookup fails and the controller dictionary no longer
                // has the key.
                player.Despawn();
                Assert.False(PlayableEntity.TryGetEntity(userId, out found));
                Assert.False(PlayerController.PlayerControllers.ContainsKey(userId));
            }
            finally
            {
                // Removing keys that are already gone is harmless, so this cleanup runs whether or
                // not the assertions passed.
                PlayableEntity.PlayableEntities.Remove(userId);
                PlayerController.PlayerControllers.Remove(userId);
                PlayerController.LocalPlayerController = null;
                LocalPlayer.Instance.controller = null;
                // Offline mode is a static switch on PhotonNetwork, so it is turned off again
                // here.
                PhotonNetwork.OfflineMode = false;
                foreach (var obj in new Object[] { go, handler.gameObject, game.gameObject })
                    Object.DestroyImmediate(obj);
            }
        }
    }
}
