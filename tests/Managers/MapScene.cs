using System;
using System.Collections.Generic;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;
using Photon.Pun;
using Photon.Realtime;
using TMPro;
using UnityEngine;
using Utilities;
using static Tests.Fields;
using Object = UnityEngine.Object;

namespace Tests.Managers
{
    /// <summary>
    /// The match scene a gameplay map runs in: the services it reads while it loads (NetGameManager with the map as
    /// its current one, the game configuration, the connection markers), the game scene flag on, and a room on this
    /// machine with the local player (master client) and others joined from their own clients, each spawned as the
    /// player prefab holds it, with its body (a character and its visual). Dispose closes it all.
    /// </summary>
    sealed class MapScene : IDisposable
    {
        public readonly List<PlayerController> Players = new List<PlayerController>();
        readonly List<LoadBalancingClient> clients = new List<LoadBalancingClient>();
        readonly List<Object> objects = new List<Object>();
        static int rooms;

        public MapScene(MapManager map, int players = 1)
        {
            var services = Keep(new GameObject("match services"));
            services.AddComponent<NetGameManager>().CurrentMapManager = map;
            services.AddComponent<GameplayConfigurationManager>();
            services.AddComponent<NetworkConnectionIndicators>();
            MapManager.InGameScene = true;
            if (players == 0) return;
            PhotonNetwork.ConnectToRegion("eu");
            string room = "map-room-" + ++rooms;
            PhotonNetwork.CreateRoom(room);
            Keep(new GameObject("game")).AddComponent<GameManager>();
            Keep(new GameObject("handler")).AddComponent<GameHandler>();
            Players.Add(Spawn(PhotonNetwork.LocalPlayer));
            for (int i = 1; i < players; i++)
            {
                var client = new LoadBalancingClient { UserId = room + "-other" + i };
                clients.Add(client);
                client.ConnectToRegionMaster("eu");
                client.OpJoinRoom(new EnterRoomParams { RoomName = room });
                Players.Add(Spawn(client.LocalPlayer));
            }
        }

        public PlayerController Local => Players[0];

        T Keep<T>(T obj) where T : Object { objects.Add(obj); return obj; }

        PlayerController Spawn(Player owner) => SpawnOn(Keep(Frames.Inactive("player")), owner);

        /// <summary>The owner's player on the inactive object, spawned as the player prefab holds it, with its body (a character and its visual).</summary>
        public static PlayerController SpawnOn(GameObject go, Player owner)
        {
            var player = go.AddComponent<PlayerController>();
            var view = go.AddComponent<PhotonView>();
            view.OwnerActorNr = owner.ActorNumber;
            Set(player, "photonView", view);
            Set(player, "playerSpriteComponentsTable", new SerializableDictionary<PlayableEntity.PlayerSpriteComponents, SpriteRenderer>
                { { PlayableEntity.PlayerSpriteComponents.Body, go.AddComponent<SpriteRenderer>() } });
            var nameTag = go.AddComponent<PlayerNameTextRefs>();
            Set(nameTag, "nameText", go.AddComponent<TextMeshProUGUI>());
            Set(player, "playerName", nameTag);
            var body = new GameObject("character");
            body.transform.SetParent(go.transform);
            new GameObject("visual").AddComponent<PlayerVisual>().transform.SetParent(body.transform);
            player.character = body.AddComponent<PlayerCharacter>();
            player.Spawn();
            go.SetActive(true);
            return player;
        }

        public void Dispose()
        {
            MapManager.InGameScene = false;
            foreach (var player in Players)
            {
                PlayableEntity.PlayableEntities.Remove(player.UserID);
                PlayerController.PlayerControllers.Remove(player.UserID);
            }
            PlayerController.LocalPlayerController = null;
            LocalPlayer.Instance.controller = null;
            foreach (var obj in objects) if (obj != null) Object.DestroyImmediate(obj);
            foreach (var client in clients) client.Disconnect();
            if (Players.Count > 0) PhotonNetwork.Disconnect();
        }
    }
}
