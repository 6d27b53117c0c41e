using System.Collections.Generic;
using System.Linq;
using APIs.Photon;
using Handlers.MenuSceneHandlers;
using Photon.Pun;
using Photon.Realtime;

namespace Assets.CoreScripts
{
	public partial class NetworkManager : ILobbyCallbacks
	{
		/// <summary>The room rows the room browser shows: those the menu's rooms list made.</summary>
		public List<RoomPrefabHandler> roomPrefabs =>
			MenuSceneHandler.Instance != null && MenuSceneHandler.Instance.roomsListHandler != null && MenuSceneHandler.Instance.roomsListHandler.roomHandlers != null
				? MenuSceneHandler.Instance.roomsListHandler.roomHandlers : new List<RoomPrefabHandler>();

		/// <summary>The lobby's rooms as the lobby last listed them, before any filter.</summary>
		public List<RoomInfo> unfilteredRooms = new List<RoomInfo>();

		/// <summary>
		/// Asks the game's lobby (where rooms are made) for its open rooms: joins it when not in it (or, forced,
		/// leaves and joins it again); the list comes back in OnRoomListUpdate.
		/// </summary>
		public static void UpdateRoomList(bool force = false)
		{
			PhotonNetwork.AddCallbackTarget(Instance);
			if (force && PhotonNetwork.InLobby) PhotonNetwork.LeaveLobby();
			if (!PhotonNetwork.InLobby) PhotonNetwork.JoinLobby(PhotonAPI.GGDTypedLobby);
			PhotonNetwork.GetCustomRoomList(PhotonAPI.GGDTypedLobby, QuickPlayPanelHandler.RoomsOpenQuery);
		}

		/// <summary>The rooms found: kept as the search's result (the menu joins one by its place) and shown as the rooms list's rows.</summary>
		public void OnRoomListUpdate(List<RoomInfo> roomList)
		{
			unfilteredRooms = new List<RoomInfo>(roomList);
			GameCreator.Instance.RoomsFromSearch = roomList.Select(room => new LobbyRoomInfo { Name = room.Name, PlayerCount = room.PlayerCount }).ToList();
			if (MenuSceneHandler.Instance != null && MenuSceneHandler.Instance.roomsListHandler != null)
				MenuSceneHandler.Instance.roomsListHandler.UpdateRoomsList(roomList.Select(Objects.UI.RoomInfo.From).ToArray());
		}

		public void OnJoinedLobby() { }

		public void OnLeftLobby() => unfilteredRooms.Clear();
	}
}
