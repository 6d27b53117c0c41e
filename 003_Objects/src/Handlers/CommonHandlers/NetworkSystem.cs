using System;
using System.Linq;
using Photon.Pun;
using Photon.Realtime;

namespace Handlers.CommonHandlers
{
    /// <summary>How a room is joined: alone or with the player's party.</summary>
    public enum JoinType
    {
        Solo,
        Party
    }

    /// <summary>The outcome of joining a room.</summary>
    public static class GorillaNot
    {
        public enum JoinRoomStatus
        {
            Joined,
            AlreadyInRoom,
            Failed
        }
    }

    /// <summary>
    /// The game's network as the settings read it: the room, its players and social group, and the
    /// client's version check.
    /// </summary>
    public class NetworkSystem
    {
        public static NetworkSystem Instance { get; } = new NetworkSystem();

        /// <summary>Whether the client's version differs from the server's.</summary>
        public bool WrongVersion;

        public bool InRoom => PhotonNetwork.InRoom;

        public bool IsInRoom => InRoom;

        public string RoomName => PhotonNetwork.CurrentRoom?.Name ?? "";

        /// <summary>The room's social group ("" for none, "#MODDED" for modded rooms).</summary>
        public string SocialGroup => PhotonNetwork.CurrentRoom != null && PhotonNetwork.CurrentRoom.CustomProperties.TryGetValue("socialGroup", out var group) ? group as string ?? "" : "";

        public Player LocalPlayer => PhotonNetwork.LocalPlayer;

        public Player[] PlayerListOthers => PhotonNetwork.PlayerListOthers;

        /// <summary>Joins the named room; the callback hears how it went.</summary>
        public void AttemptToJoinSpecificRoom(string roomName, JoinType joinType, Action<GorillaNot.JoinRoomStatus, string> callback)
        {
            if (PhotonNetwork.InRoom && PhotonNetwork.CurrentRoom.Name == roomName)
            {
                callback?.Invoke(GorillaNot.JoinRoomStatus.AlreadyInRoom, roomName);
                return;
            }
            bool joined = PhotonNetwork.JoinRoom(roomName);
            callback?.Invoke(joined ? GorillaNot.JoinRoomStatus.Joined : GorillaNot.JoinRoomStatus.Failed, $"{joinType} join of {roomName}");
        }
    }
}
