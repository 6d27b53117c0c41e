/*
 * Implements Photon's connection, matchmaking, in-room and error-info callback interfaces and
 * subscribes to one client's state changes, but every handler returns at once without acting or
 * storing anything. The constructor is the only place that touches the client, and it hooks only
 * the StateChanged event; the interface methods run only if the object is registered with Photon
 * as a callback target elsewhere.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;

namespace Assets.Scripts.Networking;

/// <summary>
/// A custom version of the support logger to eventually dump
/// log files.
/// </summary>
public class SupportLoggerExtended :
	IConnectionCallbacks,
	IMatchmakingCallbacks,
	IInRoomCallbacks,
	IErrorInfoCallback
{
	/// <summary>
	/// The client keeps a reference to this object through the event subscription, and nothing here
	/// removes it.
	/// </summary>
	public SupportLoggerExtended(LoadBalancingClient client)
	{
		client.StateChanged += OnStateChanged;
	}

	/// <summary>
	/// Called with the previous and the new ClientState on each transition of the subscribed
	/// client.
	/// </summary>
	void OnStateChanged(ClientState before, ClientState after)
	{
		return;
	}

	public void OnConnected()
	{
		return;
	}

	public void OnConnectedToMaster()
	{
		return;
	}

	public void OnCustomAuthenticationFailed(string debugMessage)
	{
		return;
	}

	public void OnCustomAuthenticationResponse(Dictionary<string, object> data)
	{
		return;
	}

	public void OnDisconnected(DisconnectCause cause)
	{
		return;
	}

	public void OnRegionListReceived(RegionHandler regionHandler)
	{
		return;
	}

	public void OnCreatedRoom()
	{
		return;
	}

	public void OnCreateRoomFailed(short errorCode, string errorMessage)
	{
		return;
	}

	public void OnFriendListUpdate(List<FriendInfo> friendList)
	{
		return;
	}

	public void OnJoinedRoom()
	{
		return;
	}

	public void OnJoinRandomFailed(short errorCode, string errorMessage)
	{
		return;
	}

	public void OnJoinRoomFailed(short errorCode, string errorMessage)
	{
		return;
	}

	public void OnLeftRoom()
	{
		return;
	}

	public void OnMasterClientSwitched(Player newMasterClient)
	{
		return;
	}

	public void OnPlayerEnteredRoom(Player newPlayer)
	{
		return;
	}

	public void OnPlayerLeftRoom(Player otherPlayer)
	{
		return;
	}

	public void OnPlayerPropertiesUpdate(Player targetPlayer, Hashtable changedProps)
	{
		return;
	}

	public void OnRoomPropertiesUpdate(Hashtable changedProps)
	{
		return;
	}

	public void OnErrorInfo(ErrorInfo errorInfo)
	{
		return;
	}
}
