using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Managers;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Tests.Rooms
{
    /// <summary>
    /// Rooms of other players, each from its own Photon client in this process: made as the game's creation makes one
    /// (its properties from a creation handler, in the game's lobby), its master having loaded the map's scene (which
    /// its LoadLevel puts in the room), and joined by as many more clients as asked.
    /// </summary>
    sealed class OtherRooms : IDisposable
    {
        readonly List<LoadBalancingClient> clients = new List<LoadBalancingClient>();

        public Room Make(EMap map, EGameMode mode, int players = 1)
        {
            var handler = new GameObject("other's creation handler").AddComponent<CreateRoomHandler>();
            handler.LocationIndex = (int)map;
            handler.GameMode = mode;
            LoadBalancingClient master = Connect();
            master.OpCreateRoom(new EnterRoomParams
            {
                RoomOptions = new RoomOptions { CustomRoomProperties = RoomManager.CreationProperties(handler), CustomRoomPropertiesForLobby = RoomManager.ListedProperties },
                Lobby = APIs.Photon.PhotonAPI.GGDTypedLobby
            });
            Object.DestroyImmediate(handler.gameObject);
            master.CurrentRoom.SetCustomProperties(new Hashtable { [PhotonNetwork.CurrentSceneProperty] = Extensions.MapToScene(map) });
            for (int i = 1; i < players; i++) Connect().OpJoinRoom(new EnterRoomParams { RoomName = master.CurrentRoom.Name });
            return master.CurrentRoom;
        }

        LoadBalancingClient Connect()
        {
            var client = new LoadBalancingClient { UserId = "other" + clients.Count };
            clients.Add(client);
            client.ConnectToRegionMaster("eu");
            return client;
        }

        public void Dispose()
        {
            foreach (LoadBalancingClient client in clients) client.Disconnect();
        }
    }
}
