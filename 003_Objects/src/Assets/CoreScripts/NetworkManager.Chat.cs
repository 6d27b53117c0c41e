using System;
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

namespace Assets.CoreScripts
{
	/// <summary>
	/// What the chat reads of the network: joining and leaving the room, the local client, the
	/// players counted, the server's settings and the players blocked.
	/// </summary>
	public partial class NetworkManager
	{
		/// <summary>The local client: its user id, and whether it moderates (its "moderator" property).</summary>
		public class NetworkClient
		{
			public string UID => PhotonNetwork.LocalPlayer?.UserId;

			public bool CheckModerator() => PhotonNetwork.LocalPlayer != null
				&& PhotonNetwork.LocalPlayer.CustomProperties.TryGetValue(MODERATOR_PROPERTY, out object value) && value is true;
		}

		/// <summary>What the server lets players do in the room.</summary>
		[Serializable]
		public class NetworkServerSettings
		{
			public bool reporting = true;
			public bool blocking = true;
			public bool botLobby;
		}

		public const string MODERATOR_PROPERTY = "moderator";

		public static readonly NetworkClient LocalClient = new NetworkClient();

		public NetworkServerSettings ServerSettings = new NetworkServerSettings();

		/// <summary>Raised when the client enters a room (true) or leaves it (false).</summary>
		public event Action<bool> OnConnectedToRoom;

		private readonly HashSet<string> blockedPlayers = new HashSet<string>();
		private bool wasInRoom;

		public int GetTotalPlayerCount => PlayerCount();

		public bool IsPlayerBlocked(string userId) => userId != null && blockedPlayers.Contains(userId);

		/// <summary>Blocks the player, or unblocks it when blocked.</summary>
		public void ToggleBlockPlayer(string userId)
		{
			if (!blockedPlayers.Remove(userId))
				blockedPlayers.Add(userId);
		}

		private void LateUpdate()
		{
			if (PhotonNetwork.InRoom == wasInRoom)
				return;
			wasInRoom = PhotonNetwork.InRoom;
			OnConnectedToRoom?.Invoke(wasInRoom);
		}
	}
}
