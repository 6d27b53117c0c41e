// Stand-in for the Photon client with no server (Photon.Pun): the MonoBehaviours that reach their PhotonView
// and take PhotonNetwork's callbacks while enabled.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    /// <summary>
    /// PhotonTransformView here has an empty body, so it never sends or applies position, rotation
    /// or scale. PUN's PhotonTransformView writes and reads these in OnPhotonSerializeView to keep
    /// remote copies in step.
    /// </summary>
    public class MonoBehaviourPun : MonoBehaviour
    {
        private PhotonView pvCache;

        public PhotonView photonView
        {
            get
            {
                if (pvCache == null) pvCache = PhotonView.Get(this);
                return pvCache;
            }
        }
    }

    public class MonoBehaviourPunCallbacks : MonoBehaviourPun, IConnectionCallbacks, IMatchmakingCallbacks, IInRoomCallbacks, ILobbyCallbacks, IErrorInfoCallback
    {
        public virtual void OnEnable() { PhotonNetwork.AddCallbackTarget(this); }

        public virtual void OnDisable() { PhotonNetwork.RemoveCallbackTarget(this); }

        public virtual void OnConnected() { }
        public virtual void OnLeftRoom() { }
        public virtual void OnMasterClientSwitched(Player newMasterClient) { }
        public virtual void OnCreateRoomFailed(short returnCode, string message) { }
        public virtual void OnJoinRoomFailed(short returnCode, string message) { }
        public virtual void OnCreatedRoom() { }
        public virtual void OnJoinedLobby() { }
        public virtual void OnLeftLobby() { }
        public virtual void OnDisconnected(DisconnectCause cause) { }
        public virtual void OnRegionListReceived(RegionHandler regionHandler) { }
        public virtual void OnRoomListUpdate(List<RoomInfo> roomList) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnPlayerEnteredRoom(Player newPlayer) { }
        public virtual void OnPlayerLeftRoom(Player otherPlayer) { }
        public virtual void OnJoinRandomFailed(short returnCode, string message) { }
        public virtual void OnConnectedToMaster() { }
        public virtual void OnRoomPropertiesUpdate(Hashtable propertiesThatChanged) { }
        public virtual void OnPlayerPropertiesUpdate(Player targetPlayer, Hashtable changedProps) { }
        public virtual void OnFriendListUpdate(List<FriendInfo> friendList) { }
        public virtual void OnCustomAuthenticationResponse(Dictionary<string, object> data) { }
        public virtual void OnCustomAuthenticationFailed(string debugMessage) { }
        public virtual void OnErrorInfo(ErrorInfo errorInfo) { }
    }

    /// <summary>Keeps a transform in step across the network; with no other clients it holds no state of its own.</summary>
    public class PhotonTransformView : MonoBehaviourPun
    {
    }
}
