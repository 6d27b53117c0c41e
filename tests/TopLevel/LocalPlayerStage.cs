using System;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;
using Photon.Pun;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Tests.TopLevel
{
    /// <summary>
    /// An offline room with the game's managers and the local player spawned as the player prefab holds it (tagged
    /// Player, with a body and a collider); disposing it takes the player off the lists and closes the room.
    /// </summary>
    sealed class LocalPlayerStage : IDisposable
    {
        public readonly GameManager Game;
        public readonly PlayerController Player;
        public readonly Rigidbody2D Body;
        readonly GameHandler handler;
        readonly string userId;

        public LocalPlayerStage(string room)
        {
            PhotonNetwork.OfflineMode = true;
            PhotonNetwork.CreateRoom(room);
            Game = new GameObject("game").AddComponent<GameManager>();
            handler = new GameObject("handler").AddComponent<GameHandler>();
            GameObject go = Frames.Inactive("player");
            go.tag = "Player";
            Body = go.AddComponent<Rigidbody2D>();
            Body.isKinematic = true;
            go.AddComponent<BoxCollider2D>();
            userId = PhotonNetwork.LocalPlayer.UserId;
            Player = Tests.Managers.MapScene.SpawnOn(go, PhotonNetwork.LocalPlayer);
        }

        public void Dispose()
        {
            PlayableEntity.PlayableEntities.Remove(userId);
            PlayerController.PlayerControllers.Remove(userId);
            PlayerController.LocalPlayerController = null;
            LocalPlayer.Instance.controller = null;
            PhotonNetwork.OfflineMode = false;
            foreach (var obj in new Object[] { Player.gameObject, handler.gameObject, Game.gameObject })
                Object.DestroyImmediate(obj);
        }
    }
}
