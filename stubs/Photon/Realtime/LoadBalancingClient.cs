// Stand-in for the Photon client with no server (Photon.Realtime): the client, which plays its own master and
// game server on this machine, as the library's offline mode does. Every answer comes at once, through the
// callbacks of the registered targets and the OpResponseReceived/EventReceived events.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

namespace Photon.Realtime
{
    public class LoadBalancingPeer : PhotonPeer
    {
        private readonly LoadBalancingClient client;

        public LoadBalancingPeer(LoadBalancingClient client) { this.client = client; }

        /// <summary>Answers an operation here; only the lobby statistics are served.</summary>
        public virtual bool SendOperation(byte operationCode, Dictionary<byte, object> operationParameters, SendOptions sendOptions)
        {
            if (!client.IsConnected) return false;
            var response = new OperationResponse { OperationCode = operationCode };
            if (operationCode == OperationCode.GetLobbyStats && operationParameters != null && operationParameters.TryGetValue(ParameterCode.Data, out var queries))
            {
                var rooms = LoadBalancingClient.Rooms.Values.ToList();
                int open = rooms.Count(r => r.IsOpen), players = rooms.Sum(r => r.PlayerCount);
                for (byte i = 0; i < ((string[])queries).Length; i++)
                    response[i] = new[] { open, rooms.Count - open, 0, players, players, players };
            }
            else
            {
                response.ReturnCode = ErrorCode.OperationNotAllowedInCurrentState;
                response.DebugMessage = "Operation " + operationCode + " is not served on this machine.";
            }
            client.Respond(response);
            return true;
        }
    }

    public class LoadBalancingClient
    {
        /// <summary>The rooms open on this machine, by name: the game server that this machine plays.</summary>
        protected internal static readonly Dictionary<string, Room> Rooms = new Dictionary<string, Room>();

        /// <summary>The region served when no other is asked for.</summary>
        public const string LocalRegion = "local";

        private readonly List<object> callbackTargets = new List<object>();
        private ClientState state = ClientState.PeerCreated;

        public LoadBalancingPeer LoadBalancingPeer { get; private set; }
        public AppSettings AppSettings { get; set; }
        public AuthenticationValues AuthValues { get; set; }
        public ServerConnection Server { get; private set; }
        public string CloudRegion { get; private set; }
        public RegionHandler RegionHandler { get; private set; }
        public TypedLobby CurrentLobby { get; private set; }
        public bool InLobby { get { return state == ClientState.JoinedLobby; } }
        public Player LocalPlayer { get; private set; }
        public Room CurrentRoom { get; private set; }
        public bool InRoom { get { return state == ClientState.Joined && CurrentRoom != null; } }
        public DisconnectCause DisconnectedCause { get; private set; }

        public event Action<ClientState, ClientState> StateChanged;
        public event Action<EventData> EventReceived;
        public event Action<OperationResponse> OpResponseReceived;

        public LoadBalancingClient(ConnectionProtocol protocol = ConnectionProtocol.Udp)
        {
            LoadBalancingPeer = new LoadBalancingPeer(this) { TransportProtocol = protocol };
            LocalPlayer = new Player(string.Empty, -1, true) { Client = this };
        }

        public ClientState State
        {
            get { return state; }
            set
            {
                if (state == value) return;
                ClientState previous = state;
                state = value;
                StateChanged?.Invoke(previous, state);
            }
        }

        public bool IsConnected { get { return state != ClientState.PeerCreated && state != ClientState.Disconnected; } }

        public string NickName { get { return LocalPlayer.NickName; } set { LocalPlayer.NickName = value; } }

        public string UserId
        {
            get { return AuthValues?.UserId; }
            set { (AuthValues ??= new AuthenticationValues()).UserId = value; }
        }

        public void AddCallbackTarget(object target)
        {
            if (target != null && !callbackTargets.Contains(target)) callbackTargets.Add(target);
        }

        public void RemoveCallbackTarget(object target) { callbackTargets.Remove(target); }

        /// <summary>Calls every registered target that takes callbacks of type T, in the order they were added.</summary>
        protected internal void Fire<T>(Action<T> call) where T : class
        {
            foreach (object target in callbackTargets.ToArray())
                if (target is T callbacks && callbackTargets.Contains(target)) call(callbacks);
        }

        protected internal void Respond(OperationResponse response) { OpResponseReceived?.Invoke(response); }

        /// <summary>Nothing waits on a socket: every answer was given when asked.</summary>
        public void Service() { }

        public bool ConnectUsingSettings(AppSettings appSettings)
        {
            if (appSettings == null || IsConnected) return false;
            AppSettings = appSettings;
            // The settings' Server, Port and UseNameServer are ignored, and nothing connects
            // anywhere. Photon would contact the name server, or the given server when
            // UseNameServer is false.
            return ConnectToRegionMaster(string.IsNullOrEmpty(appSettings.FixedRegion) ? null : appSettings.FixedRegion);
        }

        /// <summary>Connects to this machine's master server under the given region (the local one when null).</summary>
        public bool ConnectToRegionMaster(string region)
        {
            if (IsConnected) return false;
            if (string.IsNullOrEmpty(LocalPlayer.UserId)) LocalPlayer.UserId = string.IsNullOrEmpty(UserId) ? Guid.NewGuid().ToString() : UserId;
            DisconnectedCause = DisconnectCause.None;
            bool lookup = region == null;
            CloudRegion = region ?? LocalRegion;
            RegionHandler = new RegionHandler();
            RegionHandler.EnabledRegions.Add(new Region(CloudRegion, 0));
            State = ClientState.ConnectedToMasterServer;
            Server = ServerConnection.MasterServer;
            Fire<IConnectionCallbacks>(t => t.OnConnected());
            if (lookup) Fire<IConnectionCallbacks>(t => t.OnRegionListReceived(RegionHandler));
            Respond(new OperationResponse { OperationCode = OperationCode.Authenticate });
            Fire<IConnectionCallbacks>(t => t.OnConnectedToMaster());
            return true;
        }

        public bool ReconnectToMaster()
        {
            return CloudRegion != null && ConnectToRegionMaster(CloudRegion);
        }

        public void Disconnect(DisconnectCause cause = DisconnectCause.DisconnectByClientLogic)
        {
            if (!IsConnected) return;
            if (InRoom) LeaveRoomHere();
            CurrentLobby = null;
            DisconnectedCause = cause;
            State = ClientState.Disconnected;
            Fire<IConnectionCallbacks>(t => t.OnDisconnected(cause));
        }

        public bool OpJoinLobby(TypedLobby lobby)
        {
            if (state != ClientState.ConnectedToMasterServer && state != ClientState.JoinedLobby) return false;
            CurrentLobby = lobby ?? TypedLobby.Default;
            State = ClientState.JoinedLobby;
            Fire<ILobbyCallbacks>(t => t.OnJoinedLobby());
            // A callback may already have left the lobby (e.g. for a room): the list goes only to a client still in it.
            if (InLobby && CurrentLobby.Type == LobbyType.Default) SendRoomList(CurrentLobby);
            return true;
        }

        public bool OpLeaveLobby()
        {
            if (!InLobby) return false;
            CurrentLobby = null;
            State = ClientState.ConnectedToMasterServer;
            Fire<ILobbyCallbacks>(t => t.OnLeftLobby());
            return true;
        }

        /// <summary>Lists this machine's visible rooms of the lobby (an SQL filter can't be read here, so none is applied).</summary>
        public bool OpGetGameList(TypedLobby typedLobby, string sqlLobbyFilter)
        {
            if (!IsConnected || InRoom || typedLobby == null || typedLobby.Type != LobbyType.SqlLobby) return false;
            SendRoomList(typedLobby);
            return true;
        }

        private void SendRoomList(TypedLobby lobby)
        {
            var list = Rooms.Values.Where(r => r.IsVisible && r.Lobby?.Name == lobby.Name && r.Lobby.Type == lobby.Type)
                .Select(r => new RoomInfo(r.Name, ListedProperties(r)) { PlayerCount = r.PlayerCount, isOpen = r.IsOpen, maxPlayers = r.MaxPlayers })
                .ToList();
            Fire<ILobbyCallbacks>(t => t.OnRoomListUpdate(list));
        }

        private static Hashtable ListedProperties(Room room)
        {
            var listed = new Hashtable();
            foreach (var entry in room.CustomProperties)
                if (room.PropertiesListedInLobby != null && room.PropertiesListedInLobby.Contains(entry.Key as string)) listed[entry.Key] = entry.Value;
            return listed;
        }

        public bool OpCreateRoom(EnterRoomParams enterRoomParams)
        {
            if (!CanEnterRoom()) return false;
            string name = string.IsNullOrEmpty(enterRoomParams.RoomName) ? Guid.NewGuid().ToString() : enterRoomParams.RoomName;
            if (Rooms.ContainsKey(name))
            {
                Fail(OperationCode.CreateGame, ErrorCode.GameIdAlreadyExists, "A game with the specified id already exist.", t => t.OnCreateRoomFailed);
                return true;
            }
            var room = new Room(name, enterRoomParams.RoomOptions ?? new RoomOptions()) { Lobby = enterRoomParams.Lobby ?? CurrentLobby ?? TypedLobby.Default };
            // ExpectedUsers is stored, but no slot is reserved for those users and OpJoinRoom
            // never checks it, unlike Photon.
            room.expectedUsers = enterRoomParams.ExpectedUsers;
            Rooms[name] = room;
            Enter(room, enterRoomParams.PlayerProperties, OperationCode.CreateGame, true);
            return true;
        }

        public bool OpJoinRoom(EnterRoomParams enterRoomParams)
        {
            if (!CanEnterRoom()) return false;
            if (!Rooms.TryGetValue(enterRoomParams.RoomName ?? "", out var room))
            {
                Fail(OperationCode.JoinGame, ErrorCode.GameDoesNotExist, "Game does not exist", t => t.OnJoinRoomFailed);
                return true;
            }
            if (!room.IsOpen) Fail(OperationCode.JoinGame, ErrorCode.GameClosed, "Game closed", t => t.OnJoinRoomFailed);
            else if (room.MaxPlayers > 0 && room.PlayerCount >= room.MaxPlayers) Fail(OperationCode.JoinGame, ErrorCode.GameFull, "Game full", t => t.OnJoinRoomFailed);
            else Enter(room, enterRoomParams.PlayerProperties, OperationCode.JoinGame, false);
            return true;
        }

        public bool OpJoinOrCreateRoom(EnterRoomParams enterRoomParams)
        {
            return enterRoomParams.RoomName != null && Rooms.ContainsKey(enterRoomParams.RoomName) ? OpJoinRoom(enterRoomParams) : OpCreateRoom(enterRoomParams);
        }

        /// <summary>Joins an open room of this machine with space that has the expected properties, or makes one.</summary>
        public bool OpJoinRandomRoom(OpJoinRandomRoomParams opJoinRandomRoomParams)
        {
            if (!CanEnterRoom()) return false;
            var p = opJoinRandomRoomParams ?? new OpJoinRandomRoomParams();
            // The search spans the rooms of every lobby and ignores MatchingType and
            // SqlLobbyFilter, where Photon looks only in the given lobby.
            var room = Rooms.Values.FirstOrDefault(r => r.IsOpen && r.IsVisible && (r.MaxPlayers == 0 || r.PlayerCount < r.MaxPlayers)
                && (p.ExpectedMaxPlayers == 0 || r.MaxPlayers == p.ExpectedMaxPlayers)
                && (p.ExpectedCustomRoomProperties == null || p.ExpectedCustomRoomProperties.All(e => Equals(r.CustomProperties[e.Key], e.Value))));
            if (room != null)
            {
                Enter(room, null, OperationCode.JoinRandomGame, false);
                return true;
            }
            // With no match this stub creates a room. Photon's OpJoinRandomRoom fails through
            // OnJoinRandomFailed instead and leaves creating to OpJoinRandomOrCreateRoom.
            return OpCreateRoom(new EnterRoomParams { Lobby = p.TypedLobby, ExpectedUsers = p.ExpectedUsers, RoomOptions = new RoomOptions { MaxPlayers = p.ExpectedMaxPlayers, CustomRoomProperties = p.ExpectedCustomRoomProperties } });
        }

        public bool OpLeaveRoom(bool becomeInactive)
        {
            if (!InRoom) return false;
            // becomeInactive and the room's PlayerTtl are ignored: the player is always removed,
            // where Photon can keep it inactive so it can rejoin.
            LeaveRoomHere();
            State = ClientState.ConnectedToMasterServer;
            Server = ServerConnection.MasterServer;
            Fire<IConnectionCallbacks>(t => t.OnConnectedToMaster());
            return true;
        }

        /// <summary>Sends an event to the clients on this machine whose players the options name.</summary>
        public bool OpRaiseEvent(byte eventCode, object customEventContent, RaiseEventOptions raiseEventOptions, SendOptions sendOptions)
        {
            if (!InRoom) return false;
            var options = raiseEventOptions ?? RaiseEventOptions.Default;
            Room room = CurrentRoom;
            IEnumerable<Player> receivers = options.TargetActors != null
                ? options.TargetActors.Select(a => room.GetPlayer(a)).Where(p => p != null)
                : options.Receivers == ReceiverGroup.All ? room.Players.Values
                : options.Receivers == ReceiverGroup.MasterClient ? new[] { room.GetPlayer(room.MasterClientId) }
                : room.Players.Values.Where(p => p != LocalPlayer);
            foreach (var receiver in receivers.Where(p => p?.Client != null).ToList())
            {
                var data = new EventData { Code = eventCode };
                data[EventData.SenderKey] = LocalPlayer.ActorNumber;
                data[EventData.CustomDataKey] = customEventContent;
                receiver.Client.Receive(data);
            }
            return true;
        }

        protected internal void Receive(EventData data)
        {
            EventReceived?.Invoke(data);
            Fire<IOnEventCallback>(t => t.OnEvent(data));
        }

        private bool CanEnterRoom()
        {
            return (state == ClientState.ConnectedToMasterServer || state == ClientState.JoinedLobby) && !InRoom;
        }

        private void Fail(byte operationCode, short returnCode, string message, Func<IMatchmakingCallbacks, Action<short, string>> callback)
        {
            Respond(new OperationResponse { OperationCode = operationCode, ReturnCode = returnCode, DebugMessage = message });
            Fire<IMatchmakingCallbacks>(t => callback(t)(returnCode, message));
        }

        private void Enter(Room room, Hashtable playerProperties, byte operationCode, bool created)
        {
            if (playerProperties != null) LocalPlayer.CustomProperties.Merge(playerProperties);
            var others = room.Clients.ToList();
            room.Seat(LocalPlayer);
            CurrentRoom = room;
            CurrentLobby = null;
            State = ClientState.Joined;
            Server = ServerConnection.GameServer;
            var response = new OperationResponse { OperationCode = operationCode };
            response[ParameterCode.RoomName] = room.Name;
            response[ParameterCode.ActorNr] = LocalPlayer.ActorNumber;
            Respond(response);
            if (created) Fire<IMatchmakingCallbacks>(t => t.OnCreatedRoom());
            Fire<IMatchmakingCallbacks>(t => t.OnJoinedRoom());
            foreach (var other in others) other.Fire<IInRoomCallbacks>(t => t.OnPlayerEnteredRoom(LocalPlayer));
        }

        private void LeaveRoomHere()
        {
            Room room = CurrentRoom;
            bool wasMaster = LocalPlayer.IsMasterClient;
            Player left = new Player(LocalPlayer.NickName, LocalPlayer.ActorNumber, false) { UserId = LocalPlayer.UserId };
            State = ClientState.Leaving;
            room.Unseat(LocalPlayer);
            LocalPlayer.ActorNumber = -1;
            CurrentRoom = null;
            // The room goes as soon as it is empty, whatever its EmptyRoomTtl, where Photon keeps
            // an empty room alive for that many milliseconds.
            if (room.PlayerCount == 0) Rooms.Remove(room.Name);
            Fire<IMatchmakingCallbacks>(t => t.OnLeftRoom());
            foreach (var other in room.Clients)
            {
                other.Fire<IInRoomCallbacks>(t => t.OnPlayerLeftRoom(left));
                if (wasMaster) other.Fire<IInRoomCallbacks>(t => t.OnMasterClientSwitched(room.GetPlayer(room.MasterClientId)));
            }
        }
    }
}
