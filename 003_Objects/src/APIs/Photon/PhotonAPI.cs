/*
 * Wraps Photon PUN networking for one SQL-typed lobby: connecting, joining that lobby, creating
 * and joining rooms, reading and writing room and player custom properties, and querying room
 * lists. CreateRoom, JoinRoom and GetTypedLobbyList run their action at once when the client state
 * is JoinedLobby. Otherwise they hand the action to InitializePhoton, which connects and installs
 * a connected-to-master handler that calls JoinLobby, whose joined-lobby handler then runs the
 * action. Results arrive asynchronously through delegate slots on PhotonCallbacksManager, which
 * act as shared static state, so a later call that assigns a slot replaces a handler still waiting
 * from an earlier one. Most room helpers return early when the client is not in a room.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Managers;
using Objects;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

namespace APIs.Photon;

public static class PhotonAPI
{
	/// <summary>
	/// Every lobby operation here uses this one lobby: CreateRoomInfo attaches it to new rooms and
	/// GetTypedLobbyList queries it with an SQL filter.
	/// </summary>
	public static readonly TypedLobby GGDTypedLobby = new TypedLobby("OTTONPLAZAGGDLOBBY", LobbyType.SqlLobby);

	/// <summary>
	/// CreateRoom writes the literal 255 into the room-type property rather than this constant, so
	/// the two must change together.
	/// </summary>
	public const int CustomRoomType = 255;

	/// <summary>
	/// If a lobby is already current, the region handler is returned synchronously; otherwise it
	/// connects with default settings (region null) and reports it once the lobby is joined,
	/// turning a disconnect into an Exception for fallback.
	/// </summary>
	public static void GetAvailableRegions(Action<RegionHandler> callback, Action<Exception> fallback)
	{
		if (PhotonNetwork.CurrentLobby != null)
		{
			callback(PhotonNetwork.NetworkingClient.RegionHandler);
			return;
		}
		InitializePhoton(null, delegate
		{
			callback(PhotonNetwork.NetworkingClient.RegionHandler);
		}, fallback, delegate(DisconnectCause disconnectCause)
		{
			fallback(new Exception("Can't fetch AvailableRegions: " + disconnectCause));
		});
	}

	/// <summary>
	/// A null region connects with PhotonNetwork.ConnectUsingSettings, any other value connects to
	/// that region. On disconnect, onDisconnected runs first and reconnectHandler runs only when
	/// allowReconnect is true; all four callers in this class leave allowReconnect false.
	/// </summary>
	private static void InitializePhoton(string region, Action onJoinedLobby, Action<Exception> fallback, Action<DisconnectCause> onDisconnected, bool allowReconnect = false, Action reconnectHandler = null)
	{
		if (PhotonNetwork.NetworkClientState == ClientState.JoinedLobby)
		{
			PhotonNetwork.LeaveLobby();
		}
		// Both handlers are assigned before connecting, so the connection events find the handlers
		// for this request rather than those left by an earlier one.
		PhotonCallbacksManager.OnConnectedToMasterCallback = delegate
		{
			JoinLobby(onJoinedLobby, fallback);
		};
		PhotonCallbacksManager.OnDisconnectedCallback = delegate(DisconnectCause a)
		{
			onDisconnected?.Invoke(a);
			if (allowReconnect)
			{
				reconnectHandler?.Invoke();
			}
		};
		if (region == null)
		{
			PhotonNetwork.ConnectUsingSettings();
		}
		else
		{
			PhotonNetwork.ConnectToRegion(region);
		}
	}

	/// <summary>
	/// The joined-lobby handler is set before the request; PhotonNetwork.JoinLobby returns false
	/// when the request cannot be sent, and that is reported through fallback instead.
	/// </summary>
	private static void JoinLobby(Action onJoinedLobby, Action<Exception> fallback)
	{
		PhotonCallbacksManager.OnJoinedLobbyCallback = onJoinedLobby;
		if (!PhotonNetwork.JoinLobby(GGDTypedLobby))
		{
			fallback?.Invoke(new Exception("Can't join lobby"));
		}
	}

	/// <summary>
	/// The map is stored as its int value, the game mode as its enum name, and the room type as the
	/// fixed value 255. The success and failure handlers are assigned right before OpCreateRoom, so
	/// they replace any handlers from a previous create attempt.
	/// </summary>
	public static void CreateRoom(string roomId, string hostName, string region, EMap map, bool isVisible, byte maxPlayers, bool voiceChat, EGameMode gamemode, int language, int levelGate, bool mature, bool streamerMode, bool chatTranslations, HangingOutInfo hangingOutInfo, SandboxInfo sandboxInfo, TutorialInfo tutorialInfo, Action callback, Action<short, string> fallback, Action<Exception> joinLobbyFallback, Action<DisconnectCause> onDisconnected)
	{
		Action createRoom = delegate
		{
			PhotonCallbacksManager.OnCreatedRoomCallback = callback;
			PhotonCallbacksManager.OnCreateRoomFailedCallback = fallback;
			PhotonNetwork.NetworkingClient.OpCreateRoom(CreateRoomInfo(roomId, hostName, region, 255, (int)map, isVisible, maxPlayers, voiceChat, gamemode.ToString(), language, levelGate, mature, streamerMode, hangingOutInfo));
		};
		if (PhotonNetwork.NetworkClientState == ClientState.JoinedLobby)
		{
			createRoom();
			return;
		}
		InitializePhoton(region, createRoom, joinLobbyFallback, onDisconnected);
	}

	public static EnterRoomParams CreateRoomInfo(string roomId, string hostName, string region, int roomType, int map, bool isVisible, byte maxPlayers, bool voiceChat, string initGamemode, int language, int levelGate, bool mature, bool streamerMode, HangingOutInfo hangingOutInfo)
	{
		// CustomRoomPropertiesForLobby decides which properties appear in lobby room lists and can
		// be used in SQL filters; GameId is set but not listed, so it is only readable from inside
		// the room. IsFirstGame starts true, and only UpdateIsFirstGame changes it. LevelGate
		// stores the result of LevelManager.GetLevelGateByLevel, not the raw level. A null
		// hangingOutInfo is stored as an empty string. EmptyRoomTtl is in milliseconds, so an
		// empty room survives for 10 seconds.
		return new EnterRoomParams
		{
			RoomOptions = new RoomOptions
			{
				CustomRoomPropertiesForLobby = new string[]
				{
					Constants.RoomPropertyKeys.HostName,
					Constants.RoomPropertyKeys.Region,
					Constants.RoomPropertyKeys.RoomType,
					Constants.RoomPropertyKeys.Map,
					Constants.RoomPropertyKeys.VoiceChat,
					Constants.RoomPropertyKeys.IsFirstGame,
					Constants.RoomPropertyKeys.Gamemode,
					Constants.RoomPropertyKeys.Language,
					Constants.RoomPropertyKeys.LevelGate,
					Constants.RoomPropertyKeys.Mature,
					Constants.RoomPropertyKeys.StreamerMode,
					Constants.RoomPropertyKeys.SpectatorsDisabled,
					Constants.RoomPropertyKeys.HangingOutInfo
				},
				CustomRoomProperties = new ExitGames.Client.Photon.Hashtable
				{
					{
						Constants.RoomPropertyKeys.HostName,
						hostName
					},
					{
						Constants.RoomPropertyKeys.Region,
						region
					},
					{
						Constants.RoomPropertyKeys.RoomType,
						roomType
					},
					{
						Constants.RoomPropertyKeys.Map,
						map
					},
					{
						Constants.RoomPropertyKeys.VoiceChat,
						voiceChat
					},
					{
						Constants.RoomPropertyKeys.IsFirstGame,
						true
					},
					{
						Constants.RoomPropertyKeys.Gamemode,
						initGamemode
					},
					{
						Constants.RoomPropertyKeys.Language,
						language
					},
					{
						Constants.RoomPropertyKeys.LevelGate,
						LevelManager.GetLevelGateByLevel(levelGate)
					},
					{
						Constants.RoomPropertyKeys.Mature,
						mature
					},
					{
						Constants.RoomPropertyKeys.StreamerMode,
						streamerMode
					},
					{
						Constants.RoomPropertyKeys.SpectatorsDisabled,
						streamerMode
					},
					{
						Constants.RoomPropertyKeys.GameId,
						LobbyGameManager.Instance.GetGameId()
					},
					{
						Constants.RoomPropertyKeys.HangingOutInfo,
						(hangingOutInfo == null) ? "" : hangingOutInfo.ToString()
					}
				},
				EmptyRoomTtl = 10000,
				IsVisible = isVisible,
				MaxPlayers = maxPlayers
			},
			RoomName = roomId,
			Lobby = GGDTypedLobby
		};
	}

	/// <summary>
	/// The ping is stored as a local player property so other clients in the room can read it;
	/// outside a room this does nothing.
	/// </summary>
	public static void UpdateRoomPing()
	{
		if (!PhotonNetwork.InRoom)
		{
			return;
		}
		ChangeLocalUserProperties(Constants.PlayerPropertyKeys.Ping, PhotonNetwork.GetPing());
	}

	public static void JoinRoom(string roomName, string region, Action callback, Action<short, string> fallback, Action<Exception> joinLobbyFallback, Action<DisconnectCause> onDisconnected)
	{
		Action joinRoom = delegate
		{
			PhotonCallbacksManager.OnJoinedRoomCallback = delegate
			{
				string errorString = null;
				short errorCode = 0;
				// The duplicate-account check runs first, so a room that fails both checks reports
				// 2035, not 2036.
				if (DoubleAccountCheck())
				{
					errorCode = 2035;
					errorString = "Duplicate account detected";
				}
				else if (OutdatedRoomCheck())
				{
					errorCode = 2036;
					errorString = "Outdated room detected";
				}
				if (errorString == null)
				{
					callback();
					return;
				}
				// The caller's fallback is delayed until LeaveRoom's disconnect handler fires, so
				// the error is only seen after the client has disconnected.
				LeaveRoom(delegate
				{
					fallback(errorCode, errorString);
				});
			};
			// Failures reported by the server skip the checks above and go straight to the caller
			// with Photon's code and message.
			PhotonCallbacksManager.OnJoinRoomFailedCallback = fallback;
			PhotonNetwork.JoinRoom(roomName);
		};
		if (PhotonNetwork.NetworkClientState == ClientState.JoinedLobby)
		{
			joinRoom();
			return;
		}
		InitializePhoton(region, joinRoom, joinLobbyFallback, onDisconnected);
	}

	/// <summary>
	/// A room missing any one of five keys (GameId, HostName, RoomType, Map, Gamemode) counts as
	/// outdated; rooms built by CreateRoomInfo set all five.
	/// </summary>
	private static bool OutdatedRoomCheck()
	{
		if (!PhotonNetwork.InRoom)
		{
			return false;
		}
		ExitGames.Client.Photon.Hashtable customProperties = PhotonNetwork.CurrentRoom.CustomProperties;
		if (!customProperties.ContainsKey(Constants.RoomPropertyKeys.GameId) || !customProperties.ContainsKey(Constants.RoomPropertyKeys.HostName) || !customProperties.ContainsKey(Constants.RoomPropertyKeys.RoomType) || !customProperties.ContainsKey(Constants.RoomPropertyKeys.Map) || !customProperties.ContainsKey(Constants.RoomPropertyKeys.Gamemode))
		{
			Debug.Log("I AM OUTDATED ROOM");
			return true;
		}
		return false;
	}

	/// <summary>
	/// Matches only another player whose UserId equals the local one and whose SignInEmail property
	/// equals Constants.UserData.Email; the local player itself is skipped.
	/// </summary>
	private static bool DoubleAccountCheck()
	{
		if (!PhotonNetwork.InRoom)
		{
			return false;
		}
		Player[] playerList = PhotonNetwork.PlayerList;
		foreach (Player player in playerList)
		{
			string value = (string)player.CustomProperties[Constants.PlayerPropertyKeys.SignInEmail];
			if (PhotonNetwork.LocalPlayer != player && PhotonNetwork.LocalPlayer.UserId == player.UserId && Constants.UserData.Email == value)
			{
				return true;
			}
		}
		return false;
	}

	public static void UpdateIsFirstGame()
	{
		if (!PhotonNetwork.InRoom)
		{
			return;
		}
		PhotonNetwork.CurrentRoom.SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { Constants.RoomPropertyKeys.IsFirstGame, false } });
	}

	public static void UpdateSpectatorsDisabled(bool value)
	{
		if (!PhotonNetwork.InRoom)
		{
			return;
		}
		PhotonNetwork.CurrentRoom.SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { Constants.RoomPropertyKeys.SpectatorsDisabled, value } });
	}

	/// <summary>
	/// The callback receives the room's custom properties. IsVisible is a built-in room field, not
	/// an entry in that hashtable.
	/// </summary>
	public static void UpdateCurrentRoomVisibility(bool isVisible, Action<ExitGames.Client.Photon.Hashtable> callback)
	{
		if (!PhotonNetwork.InRoom)
		{
			return;
		}
		PhotonNetwork.CurrentRoom.IsVisible = isVisible;
		callback?.Invoke(PhotonNetwork.CurrentRoom.CustomProperties);
	}

	public static void UpdateGameId()
	{
		if (!PhotonNetwork.InRoom)
		{
			return;
		}
		PhotonNetwork.CurrentRoom.SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { Constants.RoomPropertyKeys.GameId, LobbyGameManager.Instance.GetGameId() } });
	}

	/// <summary>
	/// There is no InRoom guard here, so this must only be called while in a room.
	/// </summary>
	public static void UpdateCurrentRoomMaxPlayers(byte maxPlayers, Action<ExitGames.Client.Photon.Hashtable> callback)
	{
		PhotonNetwork.CurrentRoom.MaxPlayers = maxPlayers;
		callback?.Invoke(PhotonNetwork.CurrentRoom.CustomProperties);
	}

	public static void UpdateRoomOpen(bool isOpen)
	{
		PhotonNetwork.CurrentRoom.IsOpen = isOpen;
	}

	/// <summary>
	/// Assignment, not +=, so only the most recent listener receives room-property updates.
	/// </summary>
	public static void ListenForCurrentRoomUpdates(Action<ExitGames.Client.Photon.Hashtable> callback)
	{
		PhotonCallbacksManager.OnRoomPropertiesUpdateCallback = callback;
	}

	public static void StopListeningForCurrentRoomUpdates()
	{
		PhotonCallbacksManager.OnRoomPropertiesUpdateCallback = null;
	}

	public static Room GetCurrentRoom()
	{
		if (!PhotonNetwork.InRoom)
		{
			return null;
		}
		return PhotonNetwork.CurrentRoom;
	}

	/// <summary>
	/// Leaving is done by disconnecting from Photon entirely, so later lobby operations go through
	/// InitializePhoton again. This replaces OnDisconnectedCallback, so a disconnect handler set by
	/// InitializePhoton does not run for this disconnect. When not connected, the callback runs
	/// immediately.
	/// </summary>
	public static void LeaveRoom(Action callback)
	{
		if (!PhotonNetwork.IsConnected)
		{
			callback?.Invoke();
			return;
		}
		PhotonCallbacksManager.OnDisconnectedCallback = delegate(DisconnectCause a)
		{
			callback?.Invoke();
		};
		PhotonNetwork.Disconnect();
	}

	/// <summary>
	/// Room-list listening uses assignment, unlike the player listeners below, which use +=.
	/// </summary>
	public static void ListenForRoomUpdates(Action<List<RoomInfo>> callback)
	{
		PhotonCallbacksManager.OnRoomListUpdateCallback = callback;
	}

	public static void StopListeningForRoomUpdates()
	{
		PhotonCallbacksManager.OnRoomListUpdateCallback = null;
	}

	/// <summary>
	/// Subscribers accumulate with +=, and the matching Stop method sets the slot to null, which
	/// removes all of them at once.
	/// </summary>
	public static void ListenForPlayerEnteredUpdates(Action<Player> callback)
	{
		PhotonCallbacksManager.OnPlayerEnteredRoomCallback += callback;
	}

	public static void StopListeningForPlayerEnteredUpdates()
	{
		PhotonCallbacksManager.OnPlayerEnteredRoomCallback = null;
	}

	public static void ListenForPlayerLeftUpdates(Action<Player> callback)
	{
		PhotonCallbacksManager.OnPlayerLeftRoomCallback += callback;
	}

	public static void StopListeningForPlayerLeftUpdates()
	{
		PhotonCallbacksManager.OnPlayerLeftRoomCallback = null;
	}

	public static void ListenForPlayerPropertiesUpdates(Action<Player, ExitGames.Client.Photon.Hashtable> callback)
	{
		PhotonCallbacksManager.OnPlayerPropertiesUpdateCallback += callback;
	}

	public static void StopListeningForPlayerPropertiesUpdates()
	{
		PhotonCallbacksManager.OnPlayerPropertiesUpdateCallback = null;
	}

	/// <summary>
	/// Only the given key is sent; Photon's SetCustomProperties leaves the player's other keys
	/// unchanged.
	/// </summary>
	public static void ChangeLocalUserProperties(string key, object value)
	{
		ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable
		{
			[key] = value
		};
		PhotonNetwork.LocalPlayer.SetCustomProperties(properties);
	}

	/// <summary>
	/// The player is looked up by UserId through GetPlayerFromId, which returns null when no player
	/// matches.
	/// </summary>
	public static void ChangeRemoteUserProperties(string player, string key, object value)
	{
		Player playerFromId = GetPlayerFromId(player);
		ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable
		{
			[key] = value
		};
		playerFromId.SetCustomProperties(properties);
	}

	public static object GetLocalUserProperties(string key)
	{
		return PhotonNetwork.LocalPlayer.CustomProperties[key];
	}

	public static object GetRemoteUserProperties(string player, string key)
	{
		return GetPlayerFromId(player).CustomProperties[key];
	}

	public static IEnumerable<string> GetPlayersIdList()
	{
		return from p in PhotonNetwork.PlayerList
			select p.UserId;
	}

	public static string GetLocalPlayerId()
	{
		return PhotonNetwork.LocalPlayer.UserId;
	}

	/// <summary>
	/// FirstOrDefault yields null when nothing matches; if several players share a UserId, the
	/// first in PlayerList wins.
	/// </summary>
	public static Player GetPlayerFromId(string player)
	{
		return (from p in PhotonNetwork.PlayerList
			where p.UserId == player
			select p).FirstOrDefault();
	}

	/// <summary>
	/// Same lookup, keyed by ActorNumber instead of UserId.
	/// </summary>
	public static Player GetPlayerFromId(int player)
	{
		return (from p in PhotonNetwork.PlayerList
			where p.ActorNumber == player
			select p).FirstOrDefault();
	}

	/// <summary>
	/// The room-list listener is registered before the request so the response reaches callback.
	/// GetCustomRoomList returns false if the request cannot be sent. The one fallback covers
	/// lobby-join failure, send failure and disconnection.
	/// </summary>
	public static void GetTypedLobbyList(string sqlFilter, string region, Action<List<RoomInfo>> callback, Action<Exception> fallback)
	{
		Action getRoomList = delegate
		{
			ListenForRoomUpdates(callback);
			if (!PhotonNetwork.GetCustomRoomList(GGDTypedLobby, sqlFilter))
			{
				fallback(new Exception("Can't fetch room list"));
			}
		};
		if (PhotonNetwork.NetworkClientState == ClientState.JoinedLobby)
		{
			getRoomList();
			return;
		}
		InitializePhoton(region, getRoomList, fallback, delegate(DisconnectCause disconnectCause)
		{
			fallback(new Exception("Connection Error. Message: " + disconnectCause));
		});
	}

	/// <summary>
	/// Prints the client state when not in a room; otherwise prints room name, properties,
	/// visibility and state.
	/// </summary>
	public static void DebugLobbyInfo(string debugLabel)
	{
		Debug.Log(debugLabel);
		if (!PhotonNetwork.InRoom)
		{
			Debug.Log("Info: " + PhotonNetwork.NetworkClientState);
			return;
		}
		Debug.Log("Info: Room name: " + PhotonNetwork.CurrentRoom.Name);
		Debug.Log("Info: Room properties: " + PhotonNetwork.CurrentRoom.CustomProperties.ToStringFull());
		Debug.Log("Info: Is Visible: " + PhotonNetwork.CurrentRoom.IsVisible);
		Debug.Log("Info: Net. Client State: " + PhotonNetwork.NetworkClientState);
	}

	/// <summary>
	/// Compares UserIds rather than player objects, so any player sharing the master client's
	/// UserId also returns true. Outside a room the result is false.
	/// </summary>
	public static bool IsMasterClientSafe(this Player p)
	{
		if (PhotonNetwork.InRoom)
		{
			return PhotonNetwork.MasterClient.UserId == p.UserId;
		}
		return false;
	}
}
