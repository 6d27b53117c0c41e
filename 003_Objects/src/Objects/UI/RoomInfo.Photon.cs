using PhotonHashtable = ExitGames.Client.Photon.Hashtable;

namespace Objects.UI
{
    public partial class RoomInfo
    {
        /// <summary>The Photon room this information was read from; null for one built by hand.</summary>
        public Photon.Realtime.RoomInfo source;

        /// <summary>The information of a Photon room, keeping the room.</summary>
        public static RoomInfo From(Photon.Realtime.RoomInfo room) => new RoomInfo(room) { source = room };

        public string Name => source != null ? source.Name : id;

        public PhotonHashtable CustomProperties => source != null ? source.CustomProperties : new PhotonHashtable();

        public int PlayerCount => source != null ? source.PlayerCount : int.TryParse(players, out int count) ? count : 0;

        public int MaxPlayers => source != null ? source.MaxPlayers : int.TryParse(maxPlayers, out int max) ? max : 0;

        /// <summary>A room and the information read from it are the same room.</summary>
        public static bool operator ==(Photon.Realtime.Room room, RoomInfo info) => (object)info == null ? room is null : ReferenceEquals(info.source, room) && room is not null;

        public static bool operator !=(Photon.Realtime.Room room, RoomInfo info) => !(room == info);

        public static bool operator ==(RoomInfo info, Photon.Realtime.Room room) => room == info;

        public static bool operator !=(RoomInfo info, Photon.Realtime.Room room) => !(room == info);

        public override bool Equals(object obj) => ReferenceEquals(this, obj);

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    }
}
