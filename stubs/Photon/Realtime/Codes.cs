// Stand-in for the Photon client with no server (Photon.Realtime): the states, causes and codes.
namespace Photon.Realtime
{
    /// <summary>
    /// These are bare constants that nothing here sends to a server. ClientState.ConnectedToMaster
    /// is an alias with the same value as ConnectedToMasterServer, so the two compare equal, and
    /// ToString on either may print either name.
    /// </summary>
    public enum ClientState
    {
        PeerCreated, Authenticating, Authenticated, JoiningLobby, JoinedLobby, DisconnectingFromMasterServer,
        ConnectingToGameServer, ConnectedToGameServer, Joining, Joined, Leaving, DisconnectingFromGameServer,
        ConnectingToMasterServer, Disconnecting, Disconnected, ConnectedToMasterServer, ConnectingToNameServer,
        ConnectedToNameServer, DisconnectingFromNameServer, ConnectWithFallbackProtocol,
        ConnectedToMaster = ConnectedToMasterServer
    }

    public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting }

    public enum DisconnectCause
    {
        None, ExceptionOnConnect, DnsExceptionOnConnect, ServerAddressInvalid, Exception, ServerTimeout, ClientTimeout,
        DisconnectByServerLogic, DisconnectByServerReasonUnknown, InvalidAuthentication, CustomAuthenticationFailed,
        AuthenticationTicketExpired, MaxCcuReached, InvalidRegion, OperationNotAllowedInCurrentState,
        DisconnectByClientLogic, DisconnectByOperationLimit, DisconnectByDisconnectMessage, ApplicationQuit
    }

    public enum ServerConnection { MasterServer, GameServer, NameServer }

    public enum LobbyType : byte { Default = 0, SqlLobby = 2, AsyncRandomLobby = 3 }

    public enum AuthModeOption { Auth, AuthOnce, AuthOnceWss }

    public enum MatchmakingMode : byte { FillRoom = 0, SerialMatching = 1, RandomMatching = 2 }

    public enum ReceiverGroup : byte { Others = 0, All = 1, MasterClient = 2 }

    public enum EventCaching : byte
    {
        DoNotCache = 0, MergeCache = 1, ReplaceCache = 2, RemoveCache = 3, AddToRoomCache = 4,
        AddToRoomCacheGlobal = 5, RemoveFromRoomCache = 6, RemoveFromRoomCacheForActorsLeft = 7,
        SliceIncreaseIndex = 10, SliceSetIndex = 11, SlicePurgeIndex = 12, SlicePurgeUpToIndex = 13
    }

    public static class ErrorCode
    {
        public const int Ok = 0;
        public const int OperationNotAllowedInCurrentState = -3;
        public const int GameFull = 32765;
        public const int GameClosed = 32764;
        public const int NoRandomMatchFound = 32760;
        public const int GameDoesNotExist = 32758;
        public const int GameIdAlreadyExists = 32766;
    }

    public static class OperationCode
    {
        public const byte GetLobbyStats = 221;
        public const byte Authenticate = 230;
        public const byte AuthenticateOnce = 231;
        public const byte JoinRandomGame = 225;
        public const byte JoinGame = 226;
        public const byte CreateGame = 227;
        public const byte Leave = 254;
        public const byte RaiseEvent = 253;
    }

    public static class ParameterCode
    {
        public const byte LobbyName = 213;
        public const byte LobbyType = 212;
        public const byte Data = 245;
        public const byte RoomName = 255;
        public const byte ActorNr = 254;
    }
}
