using System.Collections.Generic;
using Handlers.MenuSceneHandlers;
using Photon.Pun;
using Photon.Realtime;

namespace Assets.CoreScripts
{
	public partial class NetworkManager : ILobbyCallbacks
	{
		/// <summary>The room rows the room browser shows.</summary>
		public List<RoomPrefabHandler> roomPrefabs = new List<RoomPrefabHandler>();

		/// <summary>The lobby's rooms as the lobby last listed them, before any filter.</summary>
		public List<RoomInfo> unfilteredRooms = new List<RoomInfo>();

		/// <summary>
		/// Asks the lobby for its rooms: joins it when not in it (or, forced, leaves and joins it
		/// again); the list comes back in OnRoomListUpdate.
		/// </summary>
		public static void UpdateRoomList(bool force = false)
		{
			PhotonNetwork.AddCallbackTarget(Instance);
			if (force && PhotonNetwork.InLobby) PhotonNetwork.LeaveLobby();
			if (!PhotonNetwork.InLobby) PhotonNetwork.JoinLobby();
		}

		public void OnRoomListUpdate(List<RoomInfo> roomList) => unfilteredRooms = new List<RoomInfo>(roomList);

		public void OnJoinedLobby() { }

		public void OnLeftLobby() => unfilteredRooms.Clear();
	}
}
