/*
 * Forwards each Photon PUN callback this component receives to a matching public static delegate,
 * passing the arguments through unchanged. The slots are static, so every instance of the
 * component forwards to the same handlers. A handler stays set until something overwrites or
 * clears it. The component has to be enabled in a scene for PUN to deliver these callbacks at all.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;

namespace APIs.Photon
{
	/// <summary>
	/// Hands PUN's callbacks to the single static slots PhotonAPI sets for the request in progress;
	/// an empty slot is skipped.
	/// </summary>
	public class PhotonCallbacksManager : MonoBehaviourPunCallbacks
	{
		/// <summary>
		/// Plain assignment replaces the current handler, while += adds another beside it.
		/// </summary>
		public static Action OnConnectedToMasterCallback, OnJoinedLobbyCallback, OnCreatedRoomCallback, OnJoinedRoomCallback;
		public static Action<short, string> OnCreateRoomFailedCallback, OnJoinRoomFailedCallback;
		public static Action<DisconnectCause> OnDisconnectedCallback;
		public static Action<Hashtable> OnRoomPropertiesUpdateCallback;
		public static Action<List<RoomInfo>> OnRoomListUpdateCallback;
		public static Action<Player> OnPlayerEnteredRoomCallback, OnPlayerLeftRoomCallback;
		public static Action<Player, Hashtable> OnPlayerPropertiesUpdateCallback;

		/// <summary>
		/// Each override does nothing but pass PUN's arguments on.
		/// </summary>
		public override void OnConnectedToMaster() => OnConnectedToMasterCallback?.Invoke();
		public override void OnJoinedLobby() => OnJoinedLobbyCallback?.Invoke();
		public override void OnCreatedRoom() => OnCreatedRoomCallback?.Invoke();
		/// <summary>
		/// The server's return code and message are passed on as received.
		/// </summary>
		public override void OnCreateRoomFailed(short returnCode, string message) => OnCreateRoomFailedCallback?.Invoke(returnCode, message);
		public override void OnJoinedRoom() => OnJoinedRoomCallback?.Invoke();
		public override void OnJoinRoomFailed(short returnCode, string message) => OnJoinRoomFailedCallback?.Invoke(returnCode, message);
		public override void OnDisconnected(DisconnectCause cause) => OnDisconnectedCallback?.Invoke(cause);
		public override void OnRoomPropertiesUpdate(Hashtable propertiesThatChanged) => OnRoomPropertiesUpdateCallback?.Invoke(propertiesThatChanged);
		/// <summary>
		/// The list is handed over as PUN delivered it, with no copy or merge with earlier updates.
		/// </summary>
		public override void OnRoomListUpdate(List<RoomInfo> roomList) => OnRoomListUpdateCallback?.Invoke(roomList);
		public override void OnPlayerEnteredRoom(Player newPlayer) => OnPlayerEnteredRoomCallback?.Invoke(newPlayer);
		public override void OnPlayerLeftRoom(Player otherPlayer) => OnPlayerLeftRoomCallback?.Invoke(otherPlayer);
		/// <summary>
		/// targetPlayer can be any player in the room, not only the local one.
		/// </summary>
		public override void OnPlayerPropertiesUpdate(Player targetPlayer, Hashtable changedProps) => OnPlayerPropertiesUpdateCallback?.Invoke(targetPlayer, changedProps);
	}
}
