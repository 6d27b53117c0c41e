using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.GameManagers;
using Photon.Pun;
using TMPro;
using UnityEngine;
using Utilities;
using Xunit;
using static Tests.Fields;

namespace Tests.Entity
{
    public class SpawnTests
    {
        [Fact]
        public void ASpawnedPlayerGoesByItsOwnersUserIdIsTheLocalEntityAndLeavesTheListsOnDespawn()
        {
            PhotonNetwork.OfflineMode = true;
            PhotonNetwork.CreateRoom("spawn-room");
            var game = new GameObject("game").AddComponent<GameManager>();
            var handler = new GameObject("handler").AddComponent<GameHandler>();
            // What the player prefab's serialized references hold.
            var go = new GameObject("player");
            go.SetActive(false);
            var player = go.AddComponent<PlayerController>();
            var view = go.AddComponent<PhotonView>();
            view.OwnerActorNr = PhotonNetwork.LocalPlayer.ActorNumber;
            Set(player, "photonView", view);
            Set(player, "playerSpriteComponentsTable", new SerializableDictionary<PlayableEntity.PlayerSpriteComponents, SpriteRenderer>
                { { PlayableEntity.PlayerSpriteComponents.Body, go.AddComponent<SpriteRenderer>() } });
            var nameTag = go.AddComponent<PlayerNameTextRefs>();
            Set(nameTag, "nameText", go.AddComponent<TextMeshProUGUI>());
            Set(player, "playerName", nameTag);
            string userId = PhotonNetwork.LocalPlayer.UserId;
            try
            {
                player.Spawn();
                Assert.Equal(userId, player.UserID);
                Assert.True(PlayableEntity.TryGetEntity(userId, out PlayableEntity found));
                Assert.Same(player, found);
                Assert.Same(player, PlayableEntity.Instance);
                Assert.Same(player, PlayerController.LocalPlayerController);
                Assert.Same(player, PlayerManager.Instance.GetPlayer(PhotonNetwork.LocalPlayer.ActorNumber));

                player.Despawn();
                Assert.False(PlayableEntity.TryGetEntity(userId, out found));
                Assert.False(PlayerController.PlayerControllers.ContainsKey(userId));
            }
            finally
            {
                PlayableEntity.PlayableEntities.Remove(userId);
                PlayerController.PlayerControllers.Remove(userId);
                PlayerController.LocalPlayerController = null;
                LocalPlayer.Instance.controller = null;
                PhotonNetwork.OfflineMode = false;
                foreach (var obj in new Object[] { go, handler.gameObject, game.gameObject })
                    Object.DestroyImmediate(obj);
            }
        }
    }
}
