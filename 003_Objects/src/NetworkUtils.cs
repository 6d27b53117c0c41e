using Photon.Pun;
using UnityEngine;

/// <summary>Where the code runs in the network: on the owner (host) client, on the server, offline.</summary>
public static class NetworkUtils
{
	/// <summary>Whether the game plays with no network (offline mode, or out of a room).</summary>
	public static bool IsOffline => PhotonNetwork.OfflineMode || !PhotonNetwork.InRoom;

	/// <summary>Whether the network is in use.</summary>
	public static bool IsEnabled => !IsOffline;

	/// <summary>Whether this client owns the room (the host); always so offline.</summary>
	public static bool IsOnOwnerClient() => IsOffline || PhotonNetwork.IsMasterClient;

	/// <summary>Whether this client owns the object (its view is mine; an object with no view belongs to the host).</summary>
	public static bool IsOnOwnerClient(GameObject gameObject)
	{
		PhotonView view = gameObject != null ? gameObject.GetComponentInParent<PhotonView>() : null;
		return view != null ? view.IsMine : IsOnOwnerClient();
	}

	/// <summary>Whether this client runs the game's server side (the host).</summary>
	public static bool IsOnServer() => IsOnOwnerClient();
}
