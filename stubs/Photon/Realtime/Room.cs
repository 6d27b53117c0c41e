// Stand-in for the Photon client with no server (Photon.Realtime): players and rooms, kept on this machine.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

namespace Photon.Realtime
{
    public class Player
    {
        protected internal Room RoomReference { get; set; }
        protected internal LoadBalancingClient Client { get; set; }

        public int ActorNumber { get; protected internal set; }
        public readonly bool IsLocal;
        public string UserId { get; protected internal set; }
        public Hashtable CustomProperties { get; set; } = new Hashtable();

        private string nickName = string.Empty;

        protected internal Player(string nickName, int actorNumber, bool isLocal)
        {
            this.nickName = nickName;
            ActorNumber = actorNumber;
            IsLocal = isLocal;
        }

        public string NickName
        {
            get { return nickName; }
            set
            {
                if (nickName == value) return;
                nickName = value;
                if (IsLocal) RoomReference?.FirePlayerPropertiesUpdate(this, new Hashtable { { (byte)255, value } });
            }
        }

        public bool IsMasterClient { get { return RoomReference != null && RoomReference.MasterClientId == ActorNumber; } }

        /// <summary>Sets (null removes) the given properties and fires OnPlayerPropertiesUpdate while in a room.</summary>
        public bool SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, object webFlags = null)
        {
            if (propertiesToSet == null || propertiesToSet.Count == 0) return false;
            if (expectedValues != null && expectedValues.Any(e => !Equals(CustomProperties[e.Key], e.Value))) return false;
            Hashtable changed = new Hashtable(propertiesToSet);
            foreach (var entry in changed)
            {
                if (entry.Value == null) CustomProperties.Remove(entry.Key);
                else CustomProperties[entry.Key] = entry.Value;
            }
            // Fires at once on every client in the room, the local one included, with no round
            // trip to a server. The expectedValues check is also made here rather than by a
            // server.
            RoomReference?.FirePlayerPropertiesUpdate(this, changed);
            return true;
        }

        public override string ToString() { return "#" + ActorNumber.ToString("00") + " '" + NickName + "'" + (IsMasterClient ? "(master)" : ""); }

        public override bool Equals(object p) { return p is Player pp && GetHashCode() == pp.GetHashCode(); }

        public override int GetHashCode() { return ActorNumber; }
    }

    public class RoomInfo
    {
        protected internal Hashtable customProperties = new Hashtable();
        protected internal int maxPlayers;
        protected internal bool isOpen = true;
        protected internal bool isVisible = true;
        protected internal string name;
        protected internal int emptyRoomTtl, playerTtl;
        protected internal string[] expectedUsers;
        protected internal string[] propertiesListedInLobby;

        public Hashtable CustomProperties { get { return customProperties; } }
        public string Name { get { return name; } }
        public virtual int PlayerCount { get; protected internal set; }
        public int MaxPlayers { get { return maxPlayers; } }
        public bool IsOpen { get { return isOpen; } }
        public bool IsVisible { get { return isVisible; } }

        protected internal RoomInfo(string roomName, Hashtable roomProperties)
        {
            name = roomName;
            if (roomProperties != null) customProperties.Merge(roomProperties);
        }

        public override bool Equals(object other) { return other is RoomInfo info && Name == info.Name; }

        public override int GetHashCode() { return name?.GetHashCode() ?? 0; }

        public override string ToString() { return "Room: '" + name + "' " + (isVisible ? "visible" : "hidden") + "," + (isOpen ? "open" : "closed") + " " + PlayerCount + "/" + maxPlayers + " players."; }
    }

    /// <summary>A room made on this machine; the client that made it holds it, its local player is master.</summary>
    public class Room : RoomInfo
    {
        /// <summary>
        /// Holds each client's own LocalPlayer object, so every client sees the others' UserId and
        /// properties directly, whatever RoomOptions.PublishUserId says. Photon shows a UserId to
        /// others only when that option is set.
        /// </summary>
        private readonly Dictionary<int, Player> players = new Dictionary<int, Player>();
        private int nextActorNumber = 1;

        /// <summary>The clients on this machine with a player in this room.</summary>
        protected internal IEnumerable<LoadBalancingClient> Clients { get { return players.Values.Select(p => p.Client).Where(c => c != null).Distinct().ToList(); } }
        protected internal TypedLobby Lobby { get; set; }

        public int MasterClientId { get; protected internal set; }
        public Dictionary<int, Player> Players { get { return players; } }
        public override int PlayerCount { get { return players.Count; } }
        public string[] PropertiesListedInLobby { get { return propertiesListedInLobby; } }

        public Room(string roomName, RoomOptions options) : base(roomName, options?.CustomRoomProperties)
        {
            if (options == null) return;
            isVisible = options.IsVisible;
            isOpen = options.IsOpen;
            maxPlayers = options.MaxPlayers;
            emptyRoomTtl = options.EmptyRoomTtl;
            playerTtl = options.PlayerTtl;
            propertiesListedInLobby = options.CustomRoomPropertiesForLobby;
        }

        public new string Name { get { return name; } internal set { name = value; } }

        public new bool IsOpen
        {
            get { return isOpen; }
            set { if (isOpen != value) { isOpen = value; FireRoomPropertiesUpdate(new Hashtable { { (byte)253, value } }); } }
        }

        public new bool IsVisible
        {
            get { return isVisible; }
            set { if (isVisible != value) { isVisible = value; FireRoomPropertiesUpdate(new Hashtable { { (byte)254, value } }); } }
        }

        public new int MaxPlayers
        {
            get { return maxPlayers; }
            set { if (maxPlayers != value) { maxPlayers = value; FireRoomPropertiesUpdate(new Hashtable { { (byte)255, (byte)value } }); } }
        }

        /// <summary>Sets (null removes) the given properties and fires OnRoomPropertiesUpdate.</summary>
        public virtual bool SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedProperties = null, object webFlags = null)
        {
            if (propertiesToSet == null || propertiesToSet.Count == 0) return false;
            // As for players, the expected values are compared here and the update reaches every
            // client in the room at once, without a server.
            if (expectedProperties != null && expectedProperties.Any(e => !Equals(customProperties[e.Key], e.Value))) return false;
            Hashtable changed = new Hashtable(propertiesToSet);
            foreach (var entry in changed)
            {
                if (entry.Value == null) customProperties.Remove(entry.Key);
                else customProperties[entry.Key] = entry.Value;
            }
            FireRoomPropertiesUpdate(changed);
            return true;
        }

        public Player GetPlayer(int id, bool findMaster = false)
        {
            int actor = findMaster && id == 0 ? MasterClientId : id;
            return players.TryGetValue(actor, out var player) ? player : null;
        }

        protected internal void FireRoomPropertiesUpdate(Hashtable changed)
        {
            foreach (var client in Clients) client.Fire<IInRoomCallbacks>(t => t.OnRoomPropertiesUpdate(changed));
        }

        protected internal void FirePlayerPropertiesUpdate(Player target, Hashtable changed)
        {
            foreach (var client in Clients) client.Fire<IInRoomCallbacks>(t => t.OnPlayerPropertiesUpdate(target, changed));
        }

        /// <summary>Seats a player: gives it the next actor number; the first is master client.</summary>
        protected internal void Seat(Player player)
        {
            player.ActorNumber = nextActorNumber++;
            player.RoomReference = this;
            players[player.ActorNumber] = player;
            if (MasterClientId == 0) MasterClientId = player.ActorNumber;
        }

        protected internal void Unseat(Player player)
        {
            players.Remove(player.ActorNumber);
            player.RoomReference = null;
            if (MasterClientId == player.ActorNumber) MasterClientId = players.Keys.DefaultIfEmpty().Min();
        }
    }
}
