using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using JetBrains.Annotations;
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

namespace APIs.Photon
{
	/// <summary>
	/// Bridges PUN callbacks to static listener tables, so every instance of this component feeds
	/// the same listeners. Each table maps a listener to its persistent flag: true keeps it after
	/// an event fires, false makes it one-shot.
	/// </summary>
	public class PhotonCallbacksAPI : MonoBehaviourPunCallbacks 
	{
		/// <summary>
		/// Keys are compared by delegate equality, so the same method on the same target counts as
		/// one listener however many times it is registered.
		/// </summary>
		private static readonly Dictionary<Action, bool> OnConnectedToMasterListeners = new Dictionary<Action, bool>();
		private static readonly Dictionary<Action, bool> OnCreatedRoomListeners = new Dictionary<Action, bool>();
		private static readonly Dictionary<Action<short, string>, bool>	OnCreatedRoomFailedListeners = new Dictionary<Action<short, string>, bool>();
		private static readonly Dictionary<Action, bool> OnJoinedRoomListeners = new Dictionary<Action, bool>();
		private static readonly Dictionary<Action, bool> OnJoinedLobbyListeners = new Dictionary<Action, bool>();
		private static readonly Dictionary<Action, bool> OnLeftLobbyListeners = new Dictionary<Action, bool>();
		private static readonly Dictionary<Action<short, string>, bool>	OnJoinedRoomFailedListeners = new Dictionary<Action<short, string>, bool>();
		private static readonly Dictionary<Action<Hashtable>, bool>	OnRoomPropertiesUpdateListeners = new Dictionary<Action<Hashtable>, bool>();
		private static readonly Dictionary<Action, bool> OnLeftRoomListeners = new Dictionary<Action, bool>();
		private static readonly Dictionary<Action<List<RoomInfo>>, bool> OnRoomListUpdateListeners = new Dictionary<Action<List<RoomInfo>>, bool>();
		private static readonly Dictionary<Action<Player>, bool> OnPlayerEnteredListeners = new Dictionary<Action<Player>, bool>();
		private static readonly Dictionary<Action<Player>, bool> OnPlayerLeftListeners = new Dictionary<Action<Player>, bool>();
		private static readonly Dictionary<Action<Player, Hashtable>, bool>	OnPlayerPropertiesUpdateListeners = new Dictionary<Action<Player, Hashtable>, bool>();
		private static readonly Dictionary<Action<DisconnectCause>, bool> OnDisconnectedListeners = new Dictionary<Action<DisconnectCause>, bool>();
		
		/// <summary>
		/// Reconnect state is static and shared by every instance. AllowReconnect is cleared on
		/// each successful master connection, so callers must enable it again after each connect.
		/// </summary>
		private static bool AllowReconnect;
		private static Action ReconnectHandler;
		/// <summary>
		/// Stays 0 until the first master connection, so a drop before that never triggers a retry.
		/// </summary>
		private static int MaxRetryCount;
		private static int RetryCount;

		[SerializeField] private bool logCallbacks;
		/// <summary>
		/// Static copy of the inspector flag. It stays false until Start runs, so listeners added
		/// earlier are not traced.
		/// </summary>
		private static bool LogCallbacks;
		
		/// <summary>
		/// Inspector-visible name lists. The helpers that would fill them have empty bodies, so
		/// these lists stay as the inspector set them.
		/// </summary>
		public List<string> OnConnectedToMasterListenersList;
		public List<string> OnCreatedRoomListenersList;
		public List<string> OnJoinedRoomListenersList;
		public List<string> OnJoinedLobbyListenersList;
		public List<string> OnLeftLobbyListenersList;
		public List<string> OnLeftRoomListenersList;
		public List<string> OnDisconnectedListenersList;
		
		/// <summary>
		/// Copies the serialized flag into the static field that the static Add and Remove methods
		/// can read.
		/// </summary>
		private void Start()
		{
			LogCallbacks = logCallbacks;
		}
		
#region OnConnectedToMaster

		/// <summary>
		/// Registers a listener for OnConnectedToMaster. A second add of an equal delegate is
		/// ignored, and its persistent flag is not updated.
		/// </summary>
		public static void AddOnConnectedToMasterListener(Action listener, bool persistent)
		{
			var contains = false;

			// Scans all keys without breaking early. The result matches ContainsKey, because
			// delegate equality is also what the dictionary uses.
			foreach (var networkListener in OnConnectedToMasterListeners.Keys)
			{
				if (networkListener == listener)
				{
					contains = true;
				}
			}

			if (!contains)
			{
				OnConnectedToMasterListeners.Add(listener, persistent);
				
				//For displaying purposes only
				AddToList(LogCallbacks ? new List<string>() : null, listener);
			}
		}
		
		/// <summary>
		/// Removing a listener that is not registered does nothing.
		/// </summary>
		public static void RemoveOnConnectedToMasterListener(Action listener)
		{
			if (OnConnectedToMasterListeners.ContainsKey(listener))
			{
				OnConnectedToMasterListeners.Remove(listener);
				
				//For displaying purposes only
				RemoveFromList(LogCallbacks ? new List<string>() : null, listener);
			}
		}
		
		/// <summary>
		/// Despite the name, this removes only one-shot listeners; persistent ones stay registered.
		/// </summary>
		public static void RemoveAllOnConnectedToMasterListeners()
		{
			// Keys are gathered first because removing from a Dictionary while enumerating its
			// Keys throws.
			var keysToRemove = new List<Action>();
	
			foreach (var listener in OnConnectedToMasterListeners.Keys)
			{
				if (OnConnectedToMasterListeners[listener] == false)
				{
					keysToRemove.Add(listener);
				}
			}
	
			foreach (var key in keysToRemove)
			{
				OnConnectedToMasterListeners.Remove(key);
			}
		}

		public override void OnRegionListReceived(RegionHandler regionHandler)
		{
			if (LogCallbacks) Debug.Log("Regions received: " + regionHandler?.SummaryToCache);
		}

		/// <summary>
		/// Runs after every successful master connection, including connections made by the
		/// reconnect handler.
		/// </summary>
		public override void OnConnectedToMaster()
		{
			Debug.Log("Connected to master");
			
			// Each connection gets a fresh budget of 3 retries. For example, after a connect,
			// three drops in a row call the handler three times, and the fourth drop does not.
			MaxRetryCount = 3;
			// Also turns AllowReconnect off, so automatic retries stop until
			// SetAllowReconnect(true) is called again.
			ResetReconnectCounter();
			
			if (LogCallbacks)
				Debug.Log("Callback tracker: Started invoking OnConnectedToMaster()");
			
			// All listeners run before any one-shot entry is removed. A one-shot listener
			// therefore fires exactly once per event, even if it re-registers itself.
			foreach (var listener in new List<Action>(OnConnectedToMasterListeners.Keys))
			{
				if (LogCallbacks)
					ColorTool.LogColor("Callback tracker: Invoking listener: " + listener.Method.Name, Color.blue);
				
				listener();
			}
			
			// Iterates over a snapshot of the keys, because removal changes the dictionary.
			foreach (var listener in new List<Action>(OnConnectedToMasterListeners.Keys))
			{
				if (OnConnectedToMasterListeners[listener] == false)
				{
					RemoveOnConnectedToMasterListener(listener);
				}
			}
			
			if (LogCallbacks)
				Debug.Log("Callback tracker: Finished invoking OnConnectedToMaster()");
		}
#endregion

#region OnCreatedRoom

		/// <summary>
		/// Same registration rules as AddOnConnectedToMasterListener: equal delegates are ignored,
		/// and the first persistent flag wins.
		/// </summary>
		public static void AddOnCreatedRoomListener(Action listener, bool persistent)
		{
			var contains = false;

			foreach (var networkListener in OnCreatedRoomListeners.Keys)
			{
				if (networkListener == listener)
				{
					contains = true;
				}
			}

			if (!contains)
			{
				OnCreatedRoomListeners.Add(listener, persistent);
				
				//For displaying purposes only
				AddToList(LogCallbacks ? new List<string>() : null, listener);
			}
		}
		
		public static void RemoveOnCreatedRoomListener(Action listener)
		{
			if (OnCreatedRoomListeners.ContainsKey(listener))
			{
				OnCreatedRoomListeners.Remove(listener);
				
				//For displaying purposes only
				RemoveFromList(LogCallbacks ? new List<string>() : null, listener);
			}
		}
		
		/// <summary>
		/// Removes only one-shot listeners; persistent ones are kept.
		/// </summary>
		public static void RemoveAllOnCreatedRoomListeners()
		{
			var keysToRemove = new List<Action>();
	
			foreach (var listener in OnCreatedRoomListeners.Keys)
			{
				if (OnCreatedRoomListeners[listener] == false)
				{
					keysToRemove.Add(listener);
				}
			}
	
			foreach (var key in keysToRemove)
			{
				OnCreatedRoomListeners.Remove(key);
			}
		}

		/// <summary>
		/// Fires once for the client that created the room, ahead of OnJoinedRoom for that same
		/// client.
		/// </summary>
		public override void OnCreatedRoom()
		{
			Debug.Log("Created room");
			
			if (LogCallbacks)
				Debug.Log("Callback tracker: Started invoking OnCreatedRoom()");
			
			// Every listener is invoked first; one-shot entries are pruned afterwards from a copy
			// of the keys.
			foreach (var listener in new List<Action>(OnCreatedRoomListeners.Keys))
			{
				if (LogCallbacks)
					ColorTool.LogColor("Callback tracker: Invoking listener: " + listener.Method.Name, Color.blue);
				
				listener();
			}
			
			foreach (var listener in new List<Action>(OnCreatedRoomListeners.Keys))
			{
				if (OnCreatedRoomListeners[listener] == false)
				{
					RemoveOnCreatedRoomListener(listener);
				}
			}
			
			if (LogCallbacks)
				Debug.Log("Callback tracker: Finished invoking OnCreatedRoom()");
			
		}
#endregion

#region OnCreatedRoomFailed
		/// <summary>
		/// Used to add a listener to a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.AddOnCreateRoomFailedListener(ListenerFunction);
		/// 
		/// public static void ListenerFunction(short returnCode, string message)
		/// {
		/// }
		/// </example>
		/// <param name="listener">Listener action</param>
		/// <param name="persistent">If persistent, then the listener won't be removed when the event is invoked</param>
		public static void AddOnCreateRoomFailedListener(Action<short, string> listener, bool persistent)
		{
			var contains = false;

			foreach (var networkListener in OnCreatedRoomFailedListeners.Keys)
			{
				if (networkListener == listener)
				{
					contains = true;
				}
			}

			if (!contains)
			{
				OnCreatedRoomFailedListeners.Add(listener, persistent);
			}
		}
		
		/// <summary>
		/// Used to remove a listener from a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.RemoveOnCreateRoomFailedListener(ListenerFunction);
		/// </example>
		/// <param name="listener">Listener action</param>
		public static void RemoveOnCreateRoomFailedListener(Action<short, string> listener)
		{
			if (OnCreatedRoomFailedListeners.ContainsKey(listener))
			{
				OnCreatedRoomFailedListeners.Remove(listener);
			}
		}
		
		/// <summary>
		/// Used to remove all listeners from a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.RemoveAllOnCreateRoomFailedListeners();
		/// </example>
		public static void RemoveAllOnCreateRoomFailedListeners()
		{
			// Collects only non-persistent keys, so persistent failure handlers survive this call.
			var keysToRemove = new List<Action<short, string>>();
	
			foreach (var listener in OnCreatedRoomFailedListeners.Keys)
			{
				if (OnCreatedRoomFailedListeners[listener] == false)
				{
					keysToRemove.Add(listener);
				}
			}
	
			foreach (var key in keysToRemove)
			{
				OnCreatedRoomFailedListeners.Remove(key);
			}
		}

		/// <summary>
		/// Receives Photon's return code and message unchanged, and hands both to every listener.
		/// </summary>
		public override void OnCreateRoomFailed(short returnCode, string message)
		{
			Debug.Log("Failed to join room: " + message);
			
			if (LogCallbacks)
				Debug.Log("Callback tracker: Started invoking OnCreateRoomFailed()");
			
			foreach (var listener in new List<Action<short, string>>(OnCreatedRoomFailedListeners.Keys))
			{
				if (LogCallbacks)
					ColorTool.LogColor("Callback tracker: Invoking listener: " + listener.Method.Name, Color.blue);
				
				listener(returnCode, message);
			}
			
			// One-shot failure listeners are dropped after a single failure, so a retry flow has
			// to register again before the next attempt.
			foreach (var listener in new List<Action<short, string>>(OnCreatedRoomFailedListeners.Keys))
			{
				if (OnCreatedRoomFailedListeners[listener] == false)
				{
					RemoveOnCreateRoomFailedListener(listener);
				}
			}
			
			if (LogCallbacks)
				Debug.Log("Callback tracker: Finished invoking OnCreateRoomFailed()");
			
		}
#endregion

#region OnJoinedRoom
		/// <summary>
		/// Used to add a listener to a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.AddOnJoinedRoomListener(ListenerFunction);
		/// 
		/// public static void ListenerFunction()
		/// {
		/// }
		/// </example>
		/// <param name="listener">Listener action</param>
		/// <param name="persistent">If persistent, then the listener won't be removed when the event is invoked</param>
		public static void AddOnJoinedRoomListener(Action listener, bool persistent)
		{
			var contains = false;

			foreach (var networkListener in OnJoinedRoomListeners.Keys)
			{
				if (networkListener == listener)
				{
					contains = true;
				}
			}

			if (!contains)
			{
				OnJoinedRoomListeners.Add(listener, persistent);
				
				//For displaying purposes only
				AddToList(LogCallbacks ? new List<string>() : null, listener);
			}
		}
		
		/// <summary>
		/// Used to remove a listener from a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.RemoveOnJoinedRoomListener(ListenerFunction);
		/// </example>
		/// <param name="listener">Listener action</param>
		public static void RemoveOnJoinedRoomListener(Action listener)
		{
			if (OnJoinedRoomListeners.ContainsKey(listener))
			{
				OnJoinedRoomListeners.Remove(listener);
				
				//For displaying purposes only
				RemoveFromList(LogCallbacks ? new List<string>() : null, listener);
			}
		}
		
		/// <summary>
		/// Used to remove all listeners from a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.RemoveAllOnJoinedRoomListeners();
		/// </example>
		public static void RemoveAllOnJoinedRoomListeners()
		{
			var keysToRemove = new List<Action>();
	
			foreach (var listener in OnJoinedRoomListeners.Keys)
			{
				if (OnJoinedRoomListeners[listener] == false)
				{
					keysToRemove.Add(listener);
				}
			}
	
			foreach (var key in keysToRemove)
			{
				OnJoinedRoomListeners.Remove(key);
			}
		}

		/// <summary>
		/// Invoked for both the creating client and joining clients.
		/// </summary>
		public override void OnJoinedRoom()
		{
			Debug.Log("Joined room");
			
			if (LogCallbacks)
				Debug.Log("Callback tracker: Started invoking OnJoinedRoom()");
			
			// Listener order follows the dictionary's enumeration order, which is not a guaranteed
			// order.
			foreach (var listener in new List<Action>(OnJoinedRoomListeners.Keys))
			{
				if (LogCallbacks)
					ColorTool.LogColor("Callback tracker: Invoking listener: " + listener.Method.Name, Color.blue);
				
				listener();
			}
			
			// Snapshot of the keys so that one-shot listeners can be removed while iterating.
			foreach (var listener in new List<Action>(OnJoinedRoomListeners.Keys))
			{
				if (OnJoinedRoomListeners[listener] == false)
				{
					RemoveOnJoinedRoomListener(listener);
				}
			}
			
			if (LogCallbacks)
				Debug.Log("Callback tracker: Finished invoking OnJoinedRoom()");
		}
#endregion

#region OnJoinRoomFailed
		/// <summary>
		/// Used to add a listener to a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.AddOnJoinRoomFailedListener(ListenerFunction);
		/// 
		/// public static void ListenerFunction(short returnCode, string message)
		/// {
		/// }
		/// </example>
		/// <param name="listener">Listener action</param>
		/// <param name="persistent">If persistent, then the listener won't be removed when the event is invoked</param>
		public static void AddOnJoinRoomFailedListener(Action<short, string> listener, bool persistent)
		{
			var contains = false;

			foreach (var networkListener in OnJoinedRoomFailedListeners.Keys)
			{
				if (networkListener == listener)
				{
					contains = true;
				}
			}

			if (!contains)
			{
				OnJoinedRoomFailedListeners.Add(listener, persistent);
			}
		}
		
		/// <summary>
		/// Used to remove a listener from a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.RemoveOnJoinRoomFailedListener(ListenerFunction);
		/// </example>
		/// <param name="listener">Listener action</param>
		public static void RemoveOnJoinRoomFailedListener(Action<short, string> listener)
		{
			if (OnJoinedRoomFailedListeners.ContainsKey(listener))
			{
				OnJoinedRoomFailedListeners.Remove(listener);
			}
		}
		
		/// <summary>
		/// Used to remove all listeners from a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.RemoveAllOnJoinRoomFailedListeners();
		/// </example>
		public static void RemoveAllOnJoinRoomFailedListeners()
		{
			var keysToRemove = new List<Action<short, string>>();
	
			foreach (var listener in OnJoinedRoomFailedListeners.Keys)
			{
				if (OnJoinedRoomFailedListeners[listener] == false)
				{
					keysToRemove.Add(listener);
				}
			}
	
			foreach (var key in keysToRemove)
			{
				OnJoinedRoomFailedListeners.Remove(key);
			}
		}
		
		/// <summary>
		/// Shares the one-shot and persistent rules of OnCreateRoomFailed, but uses a separate
		/// listener table.
		/// </summary>
		public override void OnJoinRoomFailed(short returnCode, string message)
		{
			Debug.Log("Failed to join room: " + message);
			
			if (LogCallbacks)
				Debug.Log("Callback tracker: Started invoking OnJoinedRoomFailed()");
			
			foreach (var listener in new List<Action<short, string>>(OnJoinedRoomFailedListeners.Keys))
			{
				if (LogCallbacks)
					ColorTool.LogColor("Callback tracker: Invoking listener: " + listener.Method.Name, Color.blue);
				
				listener(returnCode, message);
			}
			
			// Prunes one-shot join-failure listeners after all of them have seen this failure.
			foreach (var listener in new List<Action<short, string>>(OnJoinedRoomFailedListeners.Keys))
			{
				if (OnJoinedRoomFailedListeners[listener] == false)
				{
					RemoveOnJoinRoomFailedListener(listener);
				}
			}
			
			if (LogCallbacks)
				Debug.Log("Callback tracker: Finished invoking OnJoinedRoomFailed()");
			
		}
#endregion

#region OnJoinedLobby
		/// <summary>
		/// Used to add a listener to a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.AddOnJoinedLobbyListener(ListenerFunction);
		/// 
		/// public static void ListenerFunction()
		/// {
		/// }
		/// </example>
		/// <param name="listener">Listener action</param>
		/// <param name="persistent">If persistent, then the listener won't be removed when the event is invoked</param>
		public static void AddOnJoinedLobbyListener(Action listener, bool persistent)
		{
			var contains = false;

			foreach (var networkListener in OnJoinedLobbyListeners.Keys)
			{
				if (networkListener == listener)
				{
					contains = true;
				}
			}

			if (!contains)
			{
				OnJoinedLobbyListeners.Add(listener, persistent);
				
				//For displaying purposes only
				AddToList(LogCallbacks ? new List<string>() : null, listener);
			}
		}
		
		/// <summary>
		/// Used to remove a listener from a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.RemoveOnJoinedLobbyListener(ListenerFunction);
		/// </example>
		/// <param name="listener">Listener action</param>
		public static void RemoveOnJoinedLobbyListener(Action listener)
		{
			if (OnJoinedLobbyListeners.ContainsKey(listener))
			{
				OnJoinedLobbyListeners.Remove(listener);
				
				//For displaying purposes only
				RemoveFromList(LogCallbacks ? new List<string>() : null, listener);
			}
		}
		
		/// <summary>
		/// Used to remove all listeners from a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.RemoveAllOnJoinedLobbyListeners();
		/// </example>
		public static void RemoveAllOnJoinedLobbyListeners()
		{
			var keysToRemove = new List<Action>();
	
			foreach (var listener in OnJoinedLobbyListeners.Keys)
			{
				if (OnJoinedLobbyListeners[listener] == false)
				{
					keysToRemove.Add(listener);
				}
			}
	
			foreach (var key in keysToRemove)
			{
				OnJoinedLobbyListeners.Remove(key);
			}
		}

		/// <summary>
		/// Fires each time the client enters the lobby. Persistent listeners therefore run again
		/// after every rejoin.
		/// </summary>
		public override void OnJoinedLobby()
		{
			Debug.Log("Joined lobby");
			
			if (LogCallbacks)
				Debug.Log("Callback tracker: Started invoking OnJoinedLobby()");
			
			foreach (var listener in new List<Action>(OnJoinedLobbyListeners.Keys))
			{
				if (LogCallbacks)
					ColorTool.LogColor("Callback tracker: Invoking listener: " + listener.Method.Name, Color.blue);
				
				listener();
			}
			
			// One-shot lobby listeners are removed here, after the whole set has run.
			foreach (var listener in new List<Action>(OnJoinedLobbyListeners.Keys))
			{
				if (OnJoinedLobbyListeners[listener] == false)
				{
					RemoveOnJoinedLobbyListener(listener);
				}
			}
			
			if (LogCallbacks)
				Debug.Log("Callback tracker: Finished invoking OnJoinedLobby()");
		}
#endregion

#region OnLeftLobby
		/// <summary>
		/// Used to add a listener to a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.AddOnLeftLobbyListener(ListenerFunction);
		/// 
		/// public static void ListenerFunction()
		/// {
		/// }
		/// </example>
		/// <param name="listener">Listener action</param>
		/// <param name="persistent">If persistent, then the listener won't be removed when the event is invoked</param>
		public static void AddOnLeftLobbyListener(Action listener, bool persistent)
		{
			var contains = false;

			foreach (var networkListener in OnLeftLobbyListeners.Keys)
			{
				if (networkListener == listener)
				{
					contains = true;
				}
			}

			if (!contains)
			{
				OnLeftLobbyListeners.Add(listener, persistent);
				
				//For displaying purposes only
				AddToList(LogCallbacks ? new List<string>() : null, listener);
			}
		}
		
		/// <summary>
		/// Used to remove a listener from a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.RemoveOnLeftLobbyListener(ListenerFunction);
		/// </example>
		/// <param name="listener">Listener action</param>
		public static void RemoveOnLeftLobbyListener(Action listener)
		{
			if (OnLeftLobbyListeners.ContainsKey(listener))
			{
				OnLeftLobbyListeners.Remove(listener);
				
				//For displaying purposes only
				RemoveFromList(LogCallbacks ? new List<string>() : null, listener);
			}
		}
		
		/// <summary>
		/// Used to remove all listeners from a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.RemoveAllOnLeftLobbyListeners();
		/// </example>
		public static void RemoveAllOnLeftLobbyListeners()
		{
			var keysToRemove = new List<Action>();
	
			foreach (var listener in OnLeftLobbyListeners.Keys)
			{
				if (OnLeftLobbyListeners[listener] == false)
				{
					keysToRemove.Add(listener);
				}
			}
	
			foreach (var key in keysToRemove)
			{
				OnLeftLobbyListeners.Remove(key);
			}
		}

		/// <summary>
		/// The event for leaving the lobby has its own table, independent of the joined-lobby
		/// table.
		/// </summary>
		public override void OnLeftLobby()
		{
			Debug.Log("Left Lobby");
			
			if (LogCallbacks)
				Debug.Log("Callback tracker: Started invoking OnLeftLobby()");
			
			foreach (var listener in new List<Action>(OnLeftLobbyListeners.Keys))
			{
				if (LogCallbacks)
					ColorTool.LogColor("Callback tracker: Invoking listener: " + listener.Method.Name, Color.blue);
				
				listener();
			}
			
			// Removes one-shot left-lobby listeners once every listener has been invoked.
			foreach (var listener in new List<Action>(OnLeftLobbyListeners.Keys))
			{
				if (OnLeftLobbyListeners[listener] == false)
				{
					RemoveOnLeftLobbyListener(listener);
				}
			}
			
			if (LogCallbacks)
				Debug.Log("Callback tracker: Finished invoking OnLeftLobby()");
		}
#endregion

#region OnRoomPropertiesUpdate
		/// <summary>
		/// Used to add a listener to a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.AddRoomPropertiesUpdateListener(ListenerFunction);
		/// 
		/// public static void ListenerFunction(Hashtable properties)
		/// {
		/// }
		/// </example>
		/// <param name="listener">Listener action</param>
		/// <param name="persistent">If persistent, then the listener won't be removed when the event is invoked</param>
		public static void AddRoomPropertiesUpdateListener(Action<Hashtable> listener, bool persistent)
		{
			var contains = false;

			foreach (var networkListener in OnRoomPropertiesUpdateListeners.Keys)
			{
				if (networkListener == listener)
				{
					contains = true;
				}
			}

			if (!contains)
			{
				OnRoomPropertiesUpdateListeners.Add(listener, persistent);
			}
		}
		
		/// <summary>
		/// Used to remove a listener from a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.RemoveRoomPropertiesUpdateListener(ListenerFunction);
		/// </example>
		/// <param name="listener">Listener action</param>
		public static void RemoveRoomPropertiesUpdateListener(Action<Hashtable> listener)
		{
			if (OnRoomPropertiesUpdateListeners.ContainsKey(listener))
			{
				OnRoomPropertiesUpdateListeners.Remove(listener);
			}
		}
		
		/// <summary>
		/// Used to remove all listeners from a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.RemoveAllRoomPropertiesUpdateListeners();
		/// </example>
		public static void RemoveAllRoomPropertiesUpdateListeners()
		{
			var keysToRemove = new List<Action<Hashtable>>();
	
			foreach (var listener in OnRoomPropertiesUpdateListeners.Keys)
			{
				if (OnRoomPropertiesUpdateListeners[listener] == false)
				{
					keysToRemove.Add(listener);
				}
			}
	
			foreach (var key in keysToRemove)
			{
				OnRoomPropertiesUpdateListeners.Remove(key);
			}
		}

		/// <summary>
		/// The Hashtable is the ExitGames.Client.Photon type passed through from Photon, not
		/// System.Collections.Hashtable.
		/// </summary>
		public override void OnRoomPropertiesUpdate(Hashtable propertiesThatChanged)
		{
			if (LogCallbacks)
				Debug.Log("Callback tracker: Started invoking OnRoomPropertiesUpdate()");
			
			foreach (var listener in new List<Action<Hashtable>>(OnRoomPropertiesUpdateListeners.Keys))
			{
				if (LogCallbacks)
					ColorTool.LogColor("Callback tracker: Invoking listener: " + listener.Method.Name, Color.blue);
				
				listener(propertiesThatChanged);
			}
			
			// Prunes one-shot property listeners after every listener has received the same
			// changed-keys table.
			foreach (var listener in new List<Action<Hashtable>>(OnRoomPropertiesUpdateListeners.Keys))
			{
				if (OnRoomPropertiesUpdateListeners[listener] == false)
				{
					RemoveRoomPropertiesUpdateListener(listener);
				}
			}
			
			if (LogCallbacks)
				Debug.Log("Callback tracker: Finished invoking OnRoomPropertiesUpdate()");
		}
#endregion

#region OnLeftRoom
		/// <summary>
		/// Used to add a listener to a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.AddOnLeftRoomListener(ListenerFunction);
		/// 
		/// public static void ListenerFunction()
		/// {
		/// }
		/// </example>
		/// <param name="listener">Listener action</param>
		/// <param name="persistent">If persistent, then the listener won't be removed when the event is invoked</param>
		public static void AddOnLeftRoomListener(Action listener, bool persistent)
		{
			var contains = false;

			foreach (var networkListener in OnLeftRoomListeners.Keys)
			{
				if (networkListener == listener)
				{
					contains = true;
				}
			}

			if (!contains)
			{
				OnLeftRoomListeners.Add(listener, persistent);
				
				//For displaying purposes only
				AddToList(LogCallbacks ? new List<string>() : null, listener);
			}
		}
		
		/// <summary>
		/// Used to remove a listener from a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.RemoveOnLeftRoomListener(ListenerFunction);
		/// </example>
		/// <param name="listener">Listener action</param>
		public static void RemoveOnLeftRoomListener(Action listener)
		{
			if (OnLeftRoomListeners.ContainsKey(listener))
			{
				OnLeftRoomListeners.Remove(listener);
				
				//For displaying purposes only
				RemoveFromList(LogCallbacks ? new List<string>() : null, listener);
			}
		}
		
		/// <summary>
		/// Used to remove all listeners from a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.RemoveAllOnLeftRoomListeners();
		/// </example>
		public static void RemoveAllOnLeftRoomListeners()
		{
			var keysToRemove = new List<Action>();
	
			foreach (var listener in OnLeftRoomListeners.Keys)
			{
				if (OnLeftRoomListeners[listener] == false)
				{
					keysToRemove.Add(listener);
				}
			}
	
			foreach (var key in keysToRemove)
			{
				OnLeftRoomListeners.Remove(key);
			}
		}

		/// <summary>
		/// Logs nothing to the console unless LogCallbacks is set, unlike the join and lobby
		/// handlers.
		/// </summary>
		public override void OnLeftRoom()
		{
			if (LogCallbacks)
				Debug.Log("Callback tracker: Started invoking OnLeftRoom()");
			
			foreach (var listener in new List<Action>(OnLeftRoomListeners.Keys))
			{
				if (LogCallbacks)
					ColorTool.LogColor("Callback tracker: Invoking listener: " + listener.Method.Name, Color.blue);
				
				listener();
			}
			
			// One-shot left-room listeners are removed after all of them have run.
			foreach (var listener in new List<Action>(OnLeftRoomListeners.Keys))
			{
				if (OnLeftRoomListeners[listener] == false)
				{
					RemoveOnLeftRoomListener(listener);
				}
			}
			
			if (LogCallbacks)
				Debug.Log("Callback tracker: Finished invoking OnLeftRoom()");
		}
#endregion

#region OnRoomListUpdate
		/// <summary>
		/// Used to add a listener to a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.AddOnRoomListUpdateListener(ListenerFunction);
		/// 
		/// public static void ListenerFunction(List&lt;RoomInfo&gt; rooms)
		/// {
		/// }
		/// </example>
		/// <param name="listener">Listener action</param>
		/// <param name="persistent">If persistent, then the listener won't be removed when the event is invoked</param>
		public static void AddOnRoomListUpdateListener(Action<List<RoomInfo>> listener, bool persistent)
		{
			var contains = false;

			foreach (var networkListener in OnRoomListUpdateListeners.Keys)
			{
				if (networkListener == listener)
				{
					contains = true;
				}
			}

			if (!contains)
			{
				OnRoomListUpdateListeners.Add(listener, persistent);
			}
		}
		
		/// <summary>
		/// Used to remove a listener from a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.RemoveOnRoomListUpdateListener(ListenerFunction);
		/// </example>
		/// <param name="listener">Listener action</param>
		public static void RemoveOnRoomListUpdateListener(Action<List<RoomInfo>> listener)
		{
			if (OnRoomListUpdateListeners.ContainsKey(listener))
			{
				OnRoomListUpdateListeners.Remove(listener);
			}
		}
		
		/// <summary>
		/// Used to remove all listeners from a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.RemoveAllOnRoomListUpdateListeners();
		/// </example>
		public static void RemoveAllOnRoomListUpdateListeners()
		{
			var keysToRemove = new List<Action<List<RoomInfo>>>();
	
			foreach (var listener in OnRoomListUpdateListeners.Keys)
			{
				if (OnRoomListUpdateListeners[listener] == false)
				{
					keysToRemove.Add(listener);
				}
			}
	
			foreach (var key in keysToRemove)
			{
				OnRoomListUpdateListeners.Remove(key);
			}
		}

		/// <summary>
		/// Every listener gets the same List instance, so a listener that modifies it affects the
		/// listeners after it.
		/// </summary>
		public override void OnRoomListUpdate(List<RoomInfo> rooms)
		{
			if (LogCallbacks)
				Debug.Log("Callback tracker: Started invoking OnRoomListUpdate()");
			
			foreach (var listener in new List<Action<List<RoomInfo>>>(OnRoomListUpdateListeners.Keys))
			{
				if (LogCallbacks)
					ColorTool.LogColor("Callback tracker: Invoking listener: " + listener.Method.Name, Color.blue);
				
				listener(rooms);
			}
			
			// Prunes one-shot room-list listeners after the update has been delivered to all of
			// them.
			foreach (var listener in new List<Action<List<RoomInfo>>>(OnRoomListUpdateListeners.Keys))
			{
				if (OnRoomListUpdateListeners[listener] == false)
				{
					RemoveOnRoomListUpdateListener(listener);
				}
			}
			
			if (LogCallbacks)
				Debug.Log("Callback tracker: Finished invoking OnRoomListUpdate()");
		}
#endregion

#region OnPlayerEnteredRoom
		/// <summary>
		/// Used to add a listener to a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.AddOnPlayerEnteredRoomListener(ListenerFunction);
		/// 
		/// public static void ListenerFunction(Player player)
		/// {
		/// }
		/// </example>
		/// <param name="listener">Listener action</param>
		/// <param name="persistent">If persistent, then the listener won't be removed when the event is invoked</param>
		public static void AddOnPlayerEnteredRoomListener(Action<Player> listener, bool persistent)
		{
			var contains = false;

			foreach (var networkListener in OnPlayerEnteredListeners.Keys)
			{
				if (networkListener == listener)
				{
					contains = true;
				}
			}

			if (!contains)
			{
				OnPlayerEnteredListeners.Add(listener, persistent);
			}
		}
		
		/// <summary>
		/// Used to remove a listener from a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.RemoveOnPlayerEnteredRoomListener(ListenerFunction);
		/// </example>
		/// <param name="listener">Listener action</param>
		public static void RemoveOnPlayerEnteredRoomListener(Action<Player> listener)
		{
			if (OnPlayerEnteredListeners.ContainsKey(listener))
			{
				OnPlayerEnteredListeners.Remove(listener);
			}
		}
		
		/// <summary>
		/// Used to remove all listeners from a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.RemoveAllOnPlayerEnteredRoomListeners();
		/// </example>
		public static void RemoveAllOnPlayerEnteredRoomListeners()
		{
			var keysToRemove = new List<Action<Player>>();
	
			foreach (var listener in OnPlayerEnteredListeners.Keys)
			{
				if (OnPlayerEnteredListeners[listener] == false)
				{
					keysToRemove.Add(listener);
				}
			}
	
			foreach (var key in keysToRemove)
			{
				OnPlayerEnteredListeners.Remove(key);
			}
		}
		
		/// <summary>
		/// Logs unconditionally, regardless of LogCallbacks.
		/// </summary>
		public override void OnPlayerEnteredRoom(Player newPlayer)
		{
			Debug.Log("Callback tracker: Started invoking OnPlayerEnteredRoom()");
			
			foreach (var listener in new List<Action<Player>>(OnPlayerEnteredListeners.Keys))
			{
				Debug.Log("Callback tracker: Invoking listener: " + listener.Method.Name);
				
				listener(newPlayer);
			}
			
			// One-shot player-entered listeners are dropped after the first player enters.
			foreach (var listener in new List<Action<Player>>(OnPlayerEnteredListeners.Keys))
			{
				if (OnPlayerEnteredListeners[listener] == false)
				{
					RemoveOnPlayerEnteredRoomListener(listener);
				}
			}
			
			Debug.Log("Callback tracker: Finished invoking OnPlayerEnteredRoom()");
		}
#endregion

#region OnPlayerLeftRoom
		/// <summary>
		/// Used to add a listener to a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.AddOnPlayerLeftRoomListener(ListenerFunction);
		/// 
		/// public static void ListenerFunction(Player player)
		/// {
		/// }
		/// </example>
		/// <param name="listener">Listener action</param>
		/// <param name="persistent">If persistent, then the listener won't be removed when the event is invoked</param>
		public static void AddOnPlayerLeftRoomListener(Action<Player> listener, bool persistent)
		{
			var contains = false;

			foreach (var networkListener in OnPlayerLeftListeners.Keys)
			{
				if (networkListener == listener)
				{
					contains = true;
				}
			}

			if (!contains)
			{
				OnPlayerLeftListeners.Add(listener, persistent);
			}
		}
		
		/// <summary>
		/// Used to remove a listener from a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.RemoveOnPlayerLeftRoomListener(ListenerFunction);
		/// </example>
		/// <param name="listener">Listener action</param>
		public static void RemoveOnPlayerLeftRoomListener(Action<Player> listener)
		{
			if (OnPlayerLeftListeners.ContainsKey(listener))
			{
				OnPlayerLeftListeners.Remove(listener);
			}
		}
		
		/// <summary>
		/// Used to remove all listeners from a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.RemoveAllOnPlayerLeftRoomListeners();
		/// </example>
		public static void RemoveAllOnPlayerLeftRoomListeners()
		{
			var keysToRemove = new List<Action<Player>>();
	
			foreach (var listener in OnPlayerLeftListeners.Keys)
			{
				if (OnPlayerLeftListeners[listener] == false)
				{
					keysToRemove.Add(listener);
				}
			}
	
			foreach (var key in keysToRemove)
			{
				OnPlayerLeftListeners.Remove(key);
			}
		}
		
		/// <summary>
		/// The parameter is the player who left; it is passed to each listener unchanged.
		/// </summary>
		public override void OnPlayerLeftRoom(Player newPlayer)
		{
			Debug.Log("Callback tracker: Started invoking OnPlayerLeftRoom()");
			
			foreach (var listener in new List<Action<Player>>(OnPlayerLeftListeners.Keys))
			{
				Debug.Log("Callback tracker: Invoking listener: " + listener.Method.Name);
				
				listener(newPlayer);
			}
			
			// One-shot player-left listeners are dropped after the first departure.
			foreach (var listener in new List<Action<Player>>(OnPlayerLeftListeners.Keys))
			{
				if (OnPlayerLeftListeners[listener] == false)
				{
					RemoveOnPlayerLeftRoomListener(listener);
				}
			}
			
			Debug.Log("Callback tracker: Finished invoking OnPlayerLeftRoom()");
		}
#endregion

#region OnPlayerPropertiesUpdate
		/// <summary>
		/// Used to add a listener to a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.AddOnPlayerPropertiesUpdateListener(ListenerFunction);
		/// 
		/// public static void ListenerFunction(Player player, Hashtable playerProperties)
		/// {
		/// }
		/// </example>
		/// <param name="listener">Listener action</param>
		/// <param name="persistent">If persistent, then the listener won't be removed when the event is invoked</param>
		public static void AddOnPlayerPropertiesUpdateListener(Action<Player, Hashtable> listener, bool persistent)
		{
			var contains = false;

			foreach (var networkListener in OnPlayerPropertiesUpdateListeners.Keys)
			{
				if (networkListener == listener)
				{
					contains = true;
				}
			}

			if (!contains)
			{
				OnPlayerPropertiesUpdateListeners.Add(listener, persistent);
			}
		}
		
		/// <summary>
		/// Used to remove a listener from a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.RemoveOnPlayerPropertiesUpdateListener(ListenerFunction);
		/// </example>
		/// <param name="listener">Listener action</param>
		public static void RemoveOnPlayerPropertiesUpdateListener(Action<Player, Hashtable> listener)
		{
			if (OnPlayerPropertiesUpdateListeners.ContainsKey(listener))
			{
				OnPlayerPropertiesUpdateListeners.Remove(listener);
			}
		}
		
		/// <summary>
		/// Used to remove all listeners from a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.RemoveAllOnPlayerPropertiesUpdateListeners();
		/// </example>
		public static void RemoveAllOnPlayerPropertiesUpdateListeners()
		{
			var keysToRemove = new List<Action<Player, Hashtable>>();
	
			foreach (var listener in OnPlayerPropertiesUpdateListeners.Keys)
			{
				if (OnPlayerPropertiesUpdateListeners[listener] == false)
				{
					keysToRemove.Add(listener);
				}
			}
	
			foreach (var key in keysToRemove)
			{
				OnPlayerPropertiesUpdateListeners.Remove(key);
			}
		}
		
		/// <summary>
		/// Listeners receive the player and only that player's changed properties.
		/// </summary>
		public override void OnPlayerPropertiesUpdate(Player targetPlayer, Hashtable changedProps)
		{
			if (LogCallbacks)
				Debug.Log("Callback tracker: Started invoking OnPlayerPropertiesUpdate()");
			
			foreach (var listener in new List<Action<Player, Hashtable>>(OnPlayerPropertiesUpdateListeners.Keys))
			{
				if (LogCallbacks)
					ColorTool.LogColor("Callback tracker: Invoking listener: " + listener.Method.Name, Color.blue);
				
				listener(targetPlayer, changedProps);
			}
			
			// Prunes one-shot player-property listeners after all of them have run.
			foreach (var listener in new List<Action<Player, Hashtable>>(OnPlayerPropertiesUpdateListeners.Keys))
			{
				if (OnPlayerPropertiesUpdateListeners[listener] == false)
				{
					RemoveOnPlayerPropertiesUpdateListener(listener);
				}
			}
			
			if (LogCallbacks)
				Debug.Log("Callback tracker: Finished invoking OnPlayerPropertiesUpdate()");
		}
#endregion

#region OnDisconnected
		/// <summary>
		/// Used to add a listener to a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.AddOnDisconnectedListener(ListenerFunction);
		/// 
		/// public static void ListenerFunction(DisconnectCause cause)
		/// {
		/// }
		/// </example>
		/// <param name="listener">Listener action</param>
		/// <param name="persistent">If persistent, then the listener won't be removed when the event is invoked</param>
		public static void AddOnDisconnectedListener(Action<DisconnectCause> listener, bool persistent)
		{
			var contains = false;

			foreach (var networkListener in OnDisconnectedListeners.Keys)
			{
				if (networkListener == listener)
				{
					contains = true;
				}
			}

			if (!contains)
			{
				OnDisconnectedListeners.Add(listener, persistent);
				
				//For displaying purposes only
				AddToList(LogCallbacks ? new List<string>() : null, listener);
			}
		}
		
		/// <summary>
		/// Used to remove a listener from a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.RemoveOnDisconnectedListener(ListenerFunction);
		/// </example>
		/// <param name="listener">Listener action</param>
		public static void RemoveOnDisconnectedListener(Action<DisconnectCause> listener)
		{
			if (OnDisconnectedListeners.ContainsKey(listener))
			{
				OnDisconnectedListeners.Remove(listener);
				
				//For displaying purposes only
				RemoveFromList(LogCallbacks ? new List<string>() : null, listener);
			}
		}
		
		/// <summary>
		/// Used to remove all listeners from a custom Photon event.
		/// </summary>
		/// <example>
		/// Example Usage:
		/// PhotonCallbacksAPI.RemoveAllOnDisconnectedListeners();
		/// </example>
		public static void RemoveAllOnDisconnectedListeners()
		{
			// Unlike the other RemoveAll methods, this clears persistent listeners as well.
			OnDisconnectedListeners.Clear();
		}

		/// <summary>
		/// Sends the SyncStartData RPC only to the new master client. This requires a PhotonView on
		/// this object and a method with that name marked as an RPC.
		/// </summary>
		public override void OnMasterClientSwitched(Player newMasterClient)
		{
			// LocalPlayer here is this client, which may or may not have been the previous master.
			Debug.Log($"Old master: {PhotonNetwork.LocalPlayer.UserId}, " +
			          $"new master: {newMasterClient.UserId}");

			photonView.RPC("SyncStartData", newMasterClient);
		}

		/// <summary>
		/// Listeners run first, then one-shot entries are pruned, and only then is a reconnect
		/// attempted.
		/// </summary>
		public override void OnDisconnected(DisconnectCause cause)
		{
			Debug.Log("Callback tracker: Started invoking OnDisconnected()");
			
			foreach (var listener in new List<Action<DisconnectCause>>(OnDisconnectedListeners.Keys))
			{
				// This is logged once per listener, so it appears several times when several
				// listeners are registered.
				Debug.LogError("Disconnect</color> cause: <color=cyan>" + cause + "</color>");
				
				Debug.Log("Callback tracker: Invoking listener: " + listener);
				
				listener(cause);
			}
			
			foreach (var listener in new List<Action<DisconnectCause>>(OnDisconnectedListeners.Keys))
			{
				if (OnDisconnectedListeners[listener] == false)
				{
					RemoveOnDisconnectedListener(listener);
				}
			}

			// Retries only while AllowReconnect is on and the count is below the limit. With
			// MaxRetryCount 3, RetryCount goes 1, 2, 3, and the fourth drop is ignored.
			if (AllowReconnect && RetryCount < MaxRetryCount)
			{
				RetryCount += 1;
				
				// With no handler set, the retry count still grows but nothing reconnects.
				ReconnectHandler?.Invoke();
			}

			Debug.Log("Callback tracker: Finished invoking OnDisconnected()");
		}

		/// <summary>
		/// Resets both flags together, so a later drop will not retry until SetAllowReconnect(true)
		/// is called.
		/// </summary>
		public static void ResetReconnectCounter()
		{
			AllowReconnect = false;
			RetryCount = 0;
		}

		/// <summary>
		/// Passing null leaves the previous handler in place, so the reconnect flag can be toggled
		/// without supplying the handler again.
		/// </summary>
		public static void SetAllowReconnect(bool reconnect, Action reconnectHandler = null)
		{
			AllowReconnect = reconnect;

			if (reconnectHandler != null)
			{
				ReconnectHandler = reconnectHandler;
			}
		}

		/// <summary>
		/// Overloads cover Action and Action&lt;DisconnectCause&gt; only. Events with other
		/// delegate types make no display-list call.
		/// </summary>
		private static void AddToList(List<string> actionList, Action listener)
		{
			actionList?.Add(listener.Method.DeclaringType?.Name + "." + listener.Method.Name);
		}
		
		private static void AddToList(List<string> actionList, Action<DisconnectCause> listener)
		{
			actionList?.Add(listener.Method.DeclaringType?.Name + "." + listener.Method.Name);
		}

		private static void RemoveFromList(List<string> actionList, Action listener)
		{
			actionList?.Remove(listener.Method.DeclaringType?.Name + "." + listener.Method.Name);
		}
		
		private static void RemoveFromList(List<string> actionList, Action<DisconnectCause> listener)
		{
			actionList?.Remove(listener.Method.DeclaringType?.Name + "." + listener.Method.Name);
		}
#endregion

	}
}
