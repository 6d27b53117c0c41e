// Stand-in for the Photon client with no server (Photon.Pun): PhotonNetwork, working as the library's offline
// mode does. Its client plays master and game server on this machine (see LoadBalancingClient); rooms are made
// here with the local player as master client, and every callback fires at once.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    public static partial class PhotonNetwork
    {
        /// <summary>This machine's client; another client in this process (another machine's stand-in) may take its place while it acts.</summary>
        public static LoadBalancingClient NetworkingClient = new LoadBalancingClient();
        public static readonly ServerSettings PhotonServerSettings = new ServerSettings();

        /// <summary>The first view id each actor's instantiated views count up from; ids below it are the scene's.</summary>
        private const int MAX_VIEW_IDS = 1000;

        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
        private static readonly Dictionary<int, int> lastViewIds = new Dictionary<int, int>();
        private static bool offlineMode;

        public static float MinimalTimeScaleToDispatchInFixedUpdate = -1f;

        /// <summary>Always offline in effect (there is no server); setting it connects to this machine, as the library does.</summary>
        public static bool OfflineMode
        {
            get { return offlineMode; }
            set
            {
                if (value == offlineMode) return;
                offlineMode = value;
                if (value && !IsConnected) ConnectUsingSettings();
                else if (!value) Disconnect();
            }
        }

        public static AuthenticationValues AuthValues
        {
            get { return NetworkingClient.AuthValues; }
            set { NetworkingClient.AuthValues = value; }
        }

        public static string NickName
        {
            get { return NetworkingClient.NickName; }
            set { NetworkingClient.NickName = value; }
        }

        public static Player LocalPlayer { get { return NetworkingClient.LocalPlayer; } }
        public static Room CurrentRoom { get { return NetworkingClient.CurrentRoom; } }
        public static TypedLobby CurrentLobby { get { return NetworkingClient.CurrentLobby; } }
        public static ClientState NetworkClientState { get { return NetworkingClient.State; } }
        public static bool IsConnected { get { return NetworkingClient.IsConnected; } }

        /// <summary>Connected and not in the middle of an operation: every operation completes when asked here.</summary>
        public static bool IsConnectedAndReady { get { return NetworkingClient.IsConnected; } }
        public static bool InRoom { get { return NetworkingClient.InRoom; } }
        public static string CloudRegion { get { return IsConnected ? NetworkingClient.CloudRegion : null; } }
        public static Player MasterClient { get { return InRoom ? CurrentRoom.GetPlayer(CurrentRoom.MasterClientId) : null; } }
        public static bool IsMasterClient { get { return offlineMode || (InRoom && LocalPlayer.IsMasterClient); } }

        public static Player[] PlayerList
        {
            get { return InRoom ? CurrentRoom.Players.Values.OrderBy(p => p.ActorNumber).ToArray() : new Player[0]; }
        }

        /// <summary>The room's players but the local one.</summary>
        public static Player[] PlayerListOthers
        {
            get { return PlayerList.Where(p => p != LocalPlayer).ToArray(); }
        }

        /// <summary>The players in every room this machine holds.</summary>
        public static int CountOfPlayers { get { return LoadBalancingClient.Rooms.Values.Sum(r => r.PlayerCount); } }

        /// <summary>This machine's clock in milliseconds; the server time of a client that is its own server.</summary>
        public static int ServerTimestamp { get { return (int)clock.ElapsedMilliseconds; } }
        public static double Time { get { return (uint)ServerTimestamp / 1000.0; } }

        /// <summary>The round trip to this machine's own server.</summary>
        public static int GetPing() { return 0; }

        public static bool ConnectUsingSettings()
        {
            return NetworkingClient.ConnectUsingSettings(PhotonServerSettings.AppSettings);
        }

        public static bool ConnectToRegion(string region)
        {
            NetworkingClient.AppSettings ??= PhotonServerSettings.AppSettings;
            return NetworkingClient.ConnectToRegionMaster(region);
        }

        public static bool Reconnect() { return NetworkingClient.ReconnectToMaster(); }


        public static void Disconnect()
        {
            NetworkingClient.Disconnect();
            offlineMode = false;
        }

        public static bool InLobby { get { return NetworkingClient.InLobby; } }

        public static bool JoinLobby() { return JoinLobby(null); }

        public static bool JoinLobby(TypedLobby typedLobby) { return NetworkingClient.OpJoinLobby(typedLobby); }

        public static bool LeaveLobby() { return NetworkingClient.OpLeaveLobby(); }

        public static bool GetCustomRoomList(TypedLobby typedLobby, string sqlLobbyFilter)
        {
            return NetworkingClient.OpGetGameList(typedLobby, sqlLobbyFilter);
        }

        public static bool CreateRoom(string roomName, RoomOptions roomOptions = null, TypedLobby typedLobby = null, string[] expectedUsers = null)
        {
            return NetworkingClient.OpCreateRoom(new EnterRoomParams { RoomName = roomName, RoomOptions = roomOptions, Lobby = typedLobby, ExpectedUsers = expectedUsers });
        }

        public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby, string[] expectedUsers = null)
        {
            return NetworkingClient.OpJoinOrCreateRoom(new EnterRoomParams { RoomName = roomName, RoomOptions = roomOptions, Lobby = typedLobby, ExpectedUsers = expectedUsers });
        }

        public static bool JoinRoom(string roomName, string[] expectedUsers = null)
        {
            return NetworkingClient.OpJoinRoom(new EnterRoomParams { RoomName = roomName, ExpectedUsers = expectedUsers });
        }

        public static bool JoinRandomRoom() { return NetworkingClient.OpJoinRandomRoom(null); }

        public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
        {
            return NetworkingClient.OpJoinRandomRoom(new OpJoinRandomRoomParams { ExpectedCustomRoomProperties = expectedCustomRoomProperties, ExpectedMaxPlayers = expectedMaxPlayers });
        }

        /// <summary>The master client makes the player's client leave the room (a kick); false for anyone else.</summary>
        public static bool CloseConnection(Player kickPlayer)
        {
            if (!IsMasterClient || kickPlayer == null || kickPlayer.Client == null) return false;
            return kickPlayer.Client.OpLeaveRoom(false);
        }

        public static bool LeaveRoom(bool becomeInactive = true)
        {
            if (!InRoom) return false;
            DestroyAll();
            return NetworkingClient.OpLeaveRoom(becomeInactive);
        }

        public static bool RaiseEvent(byte eventCode, object eventContent, RaiseEventOptions raiseEventOptions, SendOptions sendOptions)
        {
            return NetworkingClient.OpRaiseEvent(eventCode, eventContent, raiseEventOptions, sendOptions);
        }

        public static void AddCallbackTarget(object target) { NetworkingClient.AddCallbackTarget(target); }

        public static void RemoveCallbackTarget(object target) { NetworkingClient.RemoveCallbackTarget(target); }

        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null)
        {
            return NetworkInstantiate(prefabName, position, rotation, LocalPlayer.ActorNumber, data);
        }

        /// <summary>Instantiates a prefab (from Resources) owned by the room; only the master client may.</summary>
        public static GameObject InstantiateRoomObject(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null)
        {
            if (!IsMasterClient)
            {
                UnityEngine.Debug.LogError("Failed to InstantiateRoomObject prefab: " + prefabName + ". Client is not the MasterClient.");
                return null;
            }
            return NetworkInstantiate(prefabName, position, rotation, 0, data);
        }

        private static GameObject NetworkInstantiate(string prefabName, Vector3 position, Quaternion rotation, int owner, object[] data)
        {
            if (!InRoom && !offlineMode)
            {
                UnityEngine.Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionStateDetailed: " + NetworkClientState);
                return null;
            }
            var prefab = Resources.Load<GameObject>(prefabName);
            if (prefab == null)
            {
                UnityEngine.Debug.LogError("Failed to find prefab '" + prefabName + "' in Resources.");
                return null;
            }
            var go = Object.Instantiate(prefab, position, rotation);
            var found = go.GetComponentsInChildren<PhotonView>(true);
            int instantiationId = 0;
            foreach (var view in found)
            {
                view.ViewID = AllocateViewID(owner);
                if (instantiationId == 0) instantiationId = view.ViewID;
                view.OwnerActorNr = owner;
                view.InstantiationId = instantiationId;
                view.InstantiationData = data;
            }
            return go;
        }

        /// <summary>
        /// Manual instantiation: gives a view made on this client (not through Instantiate) a view id of the local
        /// player's, so the local player owns it.
        /// </summary>
        public static bool AllocateViewID(PhotonView view)
        {
            int owner = LocalPlayer.ActorNumber;
            view.ViewID = AllocateViewID(owner);
            view.OwnerActorNr = owner;
            return true;
        }

        /// <summary>The next free view id in the range of the given actor (0: the room's).</summary>
        private static int AllocateViewID(int ownerId)
        {
            int start = ownerId * MAX_VIEW_IDS, last = lastViewIds.TryGetValue(ownerId, out var l) ? l : start;
            for (int i = 1; i < MAX_VIEW_IDS; i++)
            {
                int id = start + (last - start + i) % MAX_VIEW_IDS;
                if (id != start && !views.ContainsKey(id))
                {
                    lastViewIds[ownerId] = id;
                    return id;
                }
            }
            throw new System.Exception("AllocateViewID() failed. The actor " + ownerId + " is out of view ids.");
        }

        public static void Destroy(PhotonView targetView)
        {
            if (targetView != null) Destroy(targetView.gameObject);
        }

        /// <summary>Destroys a networked object that this client controls (or any, on the master client).</summary>
        public static void Destroy(GameObject targetGo)
        {
            if (targetGo == null) return;
            var view = targetGo.GetComponent<PhotonView>();
            if (view != null && !view.IsMine && !IsMasterClient)
            {
                UnityEngine.Debug.LogError("Failed to 'network-remove' GameObject. Client is neither owner nor MasterClient taking over for owner who left: " + view);
                return;
            }
            Object.Destroy(targetGo);
        }

        /// <summary>Destroys every object instantiated over the network, as leaving a room does.</summary>
        private static void DestroyAll()
        {
            foreach (var view in views.Values.Where(v => v.InstantiationId != 0).ToList())
                if (view != null && view.gameObject != null) Object.Destroy(view.gameObject);
        }

        internal static void Register(PhotonView view)
        {
            if (view.ViewID == 0) view.ViewID = AllocateViewID(0);
            if (views.TryGetValue(view.ViewID, out var other) && other != view)
                UnityEngine.Debug.LogError("PhotonView ID duplicate found: " + view.ViewID + ". New: " + view + " old: " + other + ".");
            views[view.ViewID] = view;
        }

        internal static void Unregister(PhotonView view)
        {
            if (views.TryGetValue(view.ViewID, out var known) && known == view) views.Remove(view.ViewID);
        }

        internal static PhotonView GetPhotonView(int viewID)
        {
            return views.TryGetValue(viewID, out var view) && view != null ? view : null;
        }
    }

    public class ServerSettings
    {
        public AppSettings AppSettings = new AppSettings();
        public List<string> RpcList = new List<string>();
    }
}
