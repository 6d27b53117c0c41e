// Stand-in for the Photon client with no server (Photon.Realtime): the callback interfaces of registered targets.
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace Photon.Realtime
{
    /// <summary>
    /// ILobbyCallbacks here lacks PUN's OnLobbyStatisticsUpdate, so implementers here are never
    /// asked for it, and MonoBehaviourPunCallbacks offers no override of it.
    /// </summary>
    public interface IConnectionCallbacks
    {
        void OnConnected();
        void OnConnectedToMaster();
        void OnDisconnected(DisconnectCause cause);
        void OnRegionListReceived(RegionHandler regionHandler);
        void OnCustomAuthenticationResponse(Dictionary<string, object> data);
        void OnCustomAuthenticationFailed(string debugMessage);
    }

    public interface ILobbyCallbacks
    {
        void OnJoinedLobby();
        void OnLeftLobby();
        void OnRoomListUpdate(List<RoomInfo> roomList);
    }

    public interface IMatchmakingCallbacks
    {
        void OnFriendListUpdate(List<FriendInfo> friendList);
        void OnCreatedRoom();
        void OnCreateRoomFailed(short returnCode, string message);
        void OnJoinedRoom();
        void OnJoinRoomFailed(short returnCode, string message);
        void OnJoinRandomFailed(short returnCode, string message);
        void OnLeftRoom();
    }

    public interface IInRoomCallbacks
    {
        void OnPlayerEnteredRoom(Player newPlayer);
        void OnPlayerLeftRoom(Player otherPlayer);
        void OnRoomPropertiesUpdate(Hashtable propertiesThatChanged);
        void OnPlayerPropertiesUpdate(Player targetPlayer, Hashtable changedProps);
        void OnMasterClientSwitched(Player newMasterClient);
    }

    public interface IOnEventCallback
    {
        void OnEvent(EventData photonEvent);
    }

    public interface IErrorInfoCallback
    {
        void OnErrorInfo(ErrorInfo errorInfo);
    }

}
