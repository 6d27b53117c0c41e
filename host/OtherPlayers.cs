// The stand-in for other machines' players: further Photon clients in this process, each signed in as its own user
// (an account on the game's backend stand-in). Nothing plays for them beyond joining and standing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.GameManagers;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Other players, for the local player to play with: some follow the local player into each room it enters (and
    /// out again), others each make a room of their own at the start, through the game's own room creation
    /// (RoomManager.StartGame) run on their client. A room's game scene shows each other player in it as this machine
    /// receives another's player: a copy of the player prefab the map's spawner holds (its controller a plain player's), at the spawner's next free
    /// lobby place, owned by that player (its view in the player's range), spawned as a remote player; it stands idle.
    /// </summary>
    public static class OtherPlayers
    {
        sealed class Other
        {
            public LoadBalancingClient Client;
            /// <summary>Whether it follows the local player into its rooms (else it keeps its own room).</summary>
            public bool Follows;
            /// <summary>Its player on this machine's game scene, while shown.</summary>
            public PlayerController Copy;
        }

        static readonly List<Other> others = new List<Other>();
        static LocalRoom listener;
        static PlayerSpawner spawner;

        /// <summary>The other players' clients, the followers first.</summary>
        public static IReadOnlyList<LoadBalancingClient> Clients => others.Select(other => other.Client).ToList();

        /// <summary>
        /// The other players of a start (those of an earlier one leave): `joining` follow the local player, `rooms` each
        /// make a room of their own now, on the map and in the mode the menu's room creation is set to.
        /// </summary>
        public static void Start(int joining, int rooms)
        {
            foreach (Other other in others) other.Client.Disconnect();
            others.Clear();
            if (listener == null) PhotonNetwork.AddCallbackTarget(listener = new LocalRoom());
            for (int i = 0; i < joining + rooms; i++)
            {
                GameBackend.Account account = GameBackend.SignIn(StartSettings.OtherPlayerName(i), true, out _);
                var client = new LoadBalancingClient { UserId = account.Id, NickName = StartSettings.OtherPlayerName(i) };
                others.Add(new Other { Client = client, Follows = i < joining });
                if (i < joining) continue;
                client.ConnectToRegionMaster(PhotonNetwork.CloudRegion);
                As(client, MainManager.I.roomManager.StartGame);
                // Its machine has loaded the room's map for the room (NetworkSceneLoader): the room holds that scene, which joiners load.
                client.CurrentRoom.SetCustomProperties(new ExitGames.Client.Photon.Hashtable
                    { [PhotonNetwork.CurrentSceneProperty] = Extensions.MapToScene((EMap)(int)client.CurrentRoom.CustomProperties[Objects.RoomInfoKeys.SELECTED_MAP]) });
            }
        }

        /// <summary>Runs game code as the other player's machine would: PhotonNetwork is that player's client meanwhile.</summary>
        static void As(LoadBalancingClient client, Action action)
        {
            LoadBalancingClient local = PhotonNetwork.NetworkingClient;
            PhotonNetwork.NetworkingClient = client;
            try { action(); }
            finally { PhotonNetwork.NetworkingClient = local; }
        }

        /// <summary>
        /// The game scene being built shows the other players in its room once the local player has spawned there
        /// (the map's spawner spawns it as the scene joins the match).
        /// </summary>
        public static void Hear(GameManager game, PlayerSpawner mapSpawner)
        {
            spawner = mapSpawner;
            GameObject remote = null;
            game.OnPlayerJoin += joiner =>
            {
                if (joiner == null || joiner != PlayerController.LocalPlayerController) return;
                foreach (Other other in others)
                    if (other.Copy == null && other.Client.InRoom && other.Client.CurrentRoom == PhotonNetwork.CurrentRoom)
                        Show(other, game, remote ??= RemotePrefab(mapSpawner.explorePlayerPrefab));
            };
        }

        /// <summary>
        /// The player prefab as another machine's player arrives here: a copy of the spawner's (this machine's own player's,
        /// an owned player's controller) with a plain player's controller in its place, holding the same values.
        /// </summary>
        static GameObject RemotePrefab(GameObject prefab)
        {
            GameObject remote = UnityEngine.Object.Instantiate(prefab, prefab.transform.parent);
            var owned = remote.GetComponent<OwnedPlayerController>();
            var plain = remote.AddComponent<PlayerController>();
            for (Type type = typeof(PlayerController); type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    field.SetValue(plain, field.GetValue(owned));
            remote.GetComponentInChildren<SpawnedPlayerHandler>(true).PlayableEntity = plain;
            UnityEngine.Object.DestroyImmediate(owned);
            return remote;
        }

        static void Show(Other other, GameManager game, GameObject prefab)
        {
            Vector2 position = spawner.GetPlayerLobbyStartPos();
            PlayerController player = UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity).GetComponent<PlayerController>();
            player.SpawnPos = position + Vector2.up;
            As(other.Client, () => PhotonNetwork.AllocateViewID(player.PhotonView));
            player.Spawn();
            other.Copy = player;
            game.OnPlayerJoinEvent(player);
        }

        /// <summary>Hears the local client's rooms: the followers join each room it joins and leave it with it.</summary>
        sealed class LocalRoom : IMatchmakingCallbacks
        {
            public void OnJoinedRoom()
            {
                foreach (Other other in others.Where(other => other.Follows))
                {
                    if (!other.Client.IsConnected) other.Client.ConnectToRegionMaster(PhotonNetwork.CloudRegion);
                    other.Client.OpJoinRoom(new EnterRoomParams { RoomName = PhotonNetwork.CurrentRoom.Name });
                }
            }

            /// <summary>
            /// The local player left: the other players' copies go from this machine's lists (their objects go with the
            /// scene), and the followers leave the room too.
            /// </summary>
            public void OnLeftRoom()
            {
                foreach (Other other in others)
                {
                    if (other.Copy != null && GameManager.Instance != null) other.Copy.Despawn();
                    else if (other.Copy is not null)
                    {
                        PlayerController.PlayerControllers.Remove(other.Client.UserId);
                        PlayableEntity.PlayableEntities.Remove(other.Client.UserId);
                    }
                    other.Copy = null;
                    if (other.Follows) other.Client.OpLeaveRoom(false);
                }
            }

            public void OnFriendListUpdate(List<FriendInfo> friendList) { }
            public void OnCreatedRoom() { }
            public void OnCreateRoomFailed(short returnCode, string message) { }
            public void OnJoinRoomFailed(short returnCode, string message) { }
            public void OnJoinRandomFailed(short returnCode, string message) { }
        }
    }
}
