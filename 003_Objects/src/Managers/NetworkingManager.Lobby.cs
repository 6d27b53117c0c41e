using System.Collections.Generic;
using System.Linq;
using Photon.Pun;

namespace Managers
{
    public partial class NetworkingManager
    {
        // The versions of the lobby's SQL filters: from 9 rooms list their facade flags by name, from
        // 24 the modes' order changed.
        public const int Sql_v_9 = 9;
        public const int Sql_v_24 = 24;

        /// <summary>The version of the lobby's SQL filters this game writes.</summary>
        public static int CurrentSqlVer = Sql_v_24;

        /// <summary>The splitter of a room's entry list (the ids of the players who entered it).</summary>
        public const char RoomEntrySplitter = ',';

        /// <summary>The filter the next room search uses.</summary>
        public static string matchmakingProperties;

        /// <summary>Whether the search's connection is refreshed first.</summary>
        public static bool refreshConnection;

        /// <summary>Regions whose rooms are never listed.</summary>
        public static readonly List<string> regionExclusionList = new List<string>();

        /// <summary>One filter line: the region (or filter name), the SQL condition and the room type it is for.</summary>
        public static string FormatFilter(string region, string condition, byte roomType = 255) =>
            roomType == 255 ? $"{region}: {condition}" : $"{region}[{roomType}]: {condition}";

        /// <summary>The regions' pings by region (this client's ping for the region it is on).</summary>
        public static Dictionary<string, object> GetRegionPings() =>
            RegionPinger.Instance.Pings.Count > 0
                ? RegionPinger.Instance.Pings.ToDictionary(pair => pair.Key, pair => (object)pair.Value)
                : new Dictionary<string, object> { [GetClosestRegion()] = PhotonNetwork.GetPing() };

        /// <summary>The region with the lowest ping (the client's region while none was pinged).</summary>
        public static string GetClosestRegion() =>
            RegionPinger.Instance.Pings.Count > 0
                ? RegionPinger.Instance.Pings.OrderBy(pair => pair.Value).First().Key
                : string.IsNullOrEmpty(PhotonNetwork.CloudRegion) ? "local" : PhotonNetwork.CloudRegion;

        /// <summary>Whether rooms are searched among mobile players' rooms.</summary>
        public static bool IsMobileMatchmaking() => NewSettingsHandler.userHardwareType == NewSettingsHandler.Hardware.Mobile;

        /// <summary>Pings the regions again and asks the lobby for its rooms.</summary>
        public static void RefreshRegion()
        {
            RegionPinger.Instance.StartPing();
            Assets.CoreScripts.NetworkManager.UpdateRoomList(refreshConnection);
        }
    }
}
