using System;
using APIs.AppSync;
using Objects;
using Photon.Pun;
using Photon.Realtime;

/// <summary>
/// The player's own status as their friends see it: online, or in a game with its room (its code and map, and whether a
/// friend must ask to join it), sent to the game's services when it is due, and at once as the player enters or leaves
/// a room.
/// </summary>
public partial class AppSyncManager
{
	private LoadBalancingClient roomClient;

	private void OnEnable()
	{
		roomClient = PhotonNetwork.NetworkingClient;
		roomClient.StateChanged += RoomStateChanged;
	}

	private void OnDisable() => roomClient.StateChanged -= RoomStateChanged;

	private void RoomStateChanged(ClientState previous, ClientState current)
	{
		if (previous != ClientState.Joined && current != ClientState.Joined) return;
		ResetUserStatusDelay();
		UpdateCurrentUserStatus();
	}

	private void SendUserStatus(bool isShuttingDown)
	{
		Room room = PhotonNetwork.InRoom ? PhotonNetwork.CurrentRoom : null;
		var status = new DataPacketStatusObject
		{
			status = (byte)(isShuttingDown ? 0 : room != null ? 2 : 1),
			allowState = 1,
			lastUpdated = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
			roomCode = room?.Name ?? "",
			mapName = room != null && room.CustomProperties[RoomInfoKeys.SELECTED_MAP] is int map ? ((EMap)map).ToString() : "",
			denyRoomJoin = room != null && !(room.IsOpen && room.IsVisible),
		};
		ServicesManager.client?.SetUserStatus(AppSyncAPI.GenerateSendUserStatusObject(status));
	}
}
