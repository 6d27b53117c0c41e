using System.Collections.Generic;
using System.Linq;
using Assets.CoreScripts;
using Photon.Realtime;

public partial class MenuTimersHandler
{
    /// <summary>Seconds between room sorts; a refresh puts the next sort off by this much.</summary>
    public float roomSortCoolDown = 5f;

    public float NextRoomSortTime { get; private set; }

    public void DelayRoomSortCoolDown() => NextRoomSortTime = UnityEngine.Time.time + roomSortCoolDown;

    /// <summary>The lobby's rooms by name (null while the lobby hasn't listed any).</summary>
    public Dictionary<string, RoomInfo> GetAllRooms() =>
        NetworkManager.Instance.unfilteredRooms.Count == 0 ? null : NetworkManager.Instance.unfilteredRooms.ToDictionary(room => room.Name);
}
