// Stand-in for the Photon client with no server (Photon.Realtime): the settings handed to operations.
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace Photon.Realtime
{
    public class TypedLobby
    {
        public static readonly TypedLobby Default = new TypedLobby();

        public string Name;
        public LobbyType Type;

        public TypedLobby() { Name = string.Empty; }

        public TypedLobby(string name, LobbyType type) { Name = name; Type = type; }

        public bool IsDefault { get { return string.IsNullOrEmpty(Name); } }

        public override string ToString() { return "lobby '" + Name + "'[" + Type + "]"; }
    }

    public class RoomOptions
    {
        public bool IsVisible = true;
        public bool IsOpen = true;
        public int MaxPlayers;
        public int PlayerTtl;
        public int EmptyRoomTtl;
        public bool PublishUserId;
        public Hashtable CustomRoomProperties;
        public string[] CustomRoomPropertiesForLobby = new string[0];
    }

    public class EnterRoomParams
    {
        public string RoomName;
        public RoomOptions RoomOptions;
        public TypedLobby Lobby;
        public Hashtable PlayerProperties;
        public string[] ExpectedUsers;
    }

    public class OpJoinRandomRoomParams
    {
        public Hashtable ExpectedCustomRoomProperties;
        public int ExpectedMaxPlayers;
        public MatchmakingMode MatchingType;
        public TypedLobby TypedLobby;
        public string SqlLobbyFilter;
        public string[] ExpectedUsers;
    }

    public class RaiseEventOptions
    {
        public static readonly RaiseEventOptions Default = new RaiseEventOptions();

        public EventCaching CachingOption;
        public byte InterestGroup;
        public int[] TargetActors;
        public ReceiverGroup Receivers;
    }

    public class AuthenticationValues
    {
        public string UserId { get; set; }
        public string AuthGetParameters { get; set; } = string.Empty;

        public AuthenticationValues() { }

        public AuthenticationValues(string userId) { UserId = userId; }

        /// <summary>Appends key=value (escaped) to the query string sent with authentication.</summary>
        public virtual void AddAuthParameter(string key, string value)
        {
            string separator = string.IsNullOrEmpty(AuthGetParameters) ? "" : "&";
            // A null value becomes an empty string here, where Photon's version hands it to
            // Uri.EscapeDataString, which throws on null.
            AuthGetParameters = AuthGetParameters + separator + System.Uri.EscapeDataString(key) + "=" + System.Uri.EscapeDataString(value ?? "");
        }
    }

    public class AppSettings
    {
        public string AppIdRealtime;
        public string AppIdChat;
        public string AppIdVoice;
        public string AppVersion;
        public bool UseNameServer = true;
        public string FixedRegion;
        public string BestRegionSummaryFromStorage;
        public string Server;
        public int Port;
        public ConnectionProtocol Protocol = ConnectionProtocol.Udp;
        public AuthModeOption AuthMode = AuthModeOption.Auth;
        public bool EnableLobbyStatistics;
        public DebugLevel NetworkLogging = DebugLevel.ERROR;

        public AppSettings CopyTo(AppSettings d)
        {
            d.AppIdRealtime = AppIdRealtime; d.AppIdChat = AppIdChat; d.AppIdVoice = AppIdVoice; d.AppVersion = AppVersion;
            d.UseNameServer = UseNameServer; d.FixedRegion = FixedRegion; d.BestRegionSummaryFromStorage = BestRegionSummaryFromStorage;
            d.Server = Server; d.Port = Port; d.Protocol = Protocol; d.AuthMode = AuthMode;
            d.EnableLobbyStatistics = EnableLobbyStatistics; d.NetworkLogging = NetworkLogging;
            return d;
        }
    }

    public class Region
    {
        public string Code { get; private set; }
        public string Cluster { get; private set; }
        public int Ping { get; set; }

        public Region(string code, int ping)
        {
            int slash = code.IndexOf('/');
            Code = (slash < 0 ? code : code.Substring(0, slash)).ToLower();
            Cluster = slash < 0 ? "" : code.Substring(slash + 1);
            Ping = ping;
        }

        public override string ToString() { return Code + (string.IsNullOrEmpty(Cluster) ? "" : "/" + Cluster) + ": " + Ping + "ms"; }
    }

    /// <summary>The regions the client may connect to: with no name server, the one this machine serves.</summary>
    public class RegionHandler
    {
        public List<Region> EnabledRegions { get; protected internal set; } = new List<Region>();

        /// <summary>
        /// Takes the first region in list order, without the sort by ping that Photon applies after
        /// pinging the regions.
        /// </summary>
        public Region BestRegion { get { return EnabledRegions.Count > 0 ? EnabledRegions[0] : null; } }

        public string SummaryToCache { get { return BestRegion == null ? null : BestRegion.Code + ";" + BestRegion.Ping + ";" + string.Join(",", EnabledRegions.ConvertAll(r => r.Code)); } }
    }

    /// <summary>A friend's online state; no friend list is served here, so none is ever made.</summary>
    public class FriendInfo
    {
    }

    public class ErrorInfo
    {
        public readonly string Info;

        public ErrorInfo(string info) { Info = info; }

        public override string ToString() { return "ErrorInfo: " + Info; }
    }

    /// <summary>Writes the client's state changes to the log; here a named type the game refers to.</summary>
    public class SupportLogger
    {
    }
}
