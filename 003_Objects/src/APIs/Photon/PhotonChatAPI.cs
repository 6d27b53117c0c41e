/*
 * Wraps one Photon Chat client held in static fields. Connect creates the client, stores two
 * channel ids and starts connecting. Once connected, OnConnected subscribes to both stored
 * channels. Channel and private messages go to the single listener set by ListenForMessages.
 * Service must keep being called so the client can process traffic. A disconnect that Disconnect
 * did not request starts a new connection under the player's name.
 */
using System;
using Photon.Chat;

namespace APIs.Photon
{
	public class PhotonChatAPI : IChatClientListener
	{
		/// <summary>
		/// Replaced on each Connect. Subscribe, Unsubscribe and SendMessage use it directly, so
		/// Connect must run first; only Service checks it for null.
		/// </summary>
		public static ChatClient chatClient;
		
		/// <summary>
		/// Holds one listener at a time; each ListenForMessages call replaces the previous one.
		/// </summary>
		private static Action<string, string[], object[]> getMessageListener;
		private static string tempChannelId;
		private static string tempSystemChannelId;
		private static bool initialized;
		/// <summary>
		/// Tells OnDisconnected whether Disconnect caused the drop; when true, no reconnect is
		/// attempted.
		/// </summary>
		private static bool disconnectRequested;
		
		public void Connect(string userId, string channelId, string systemChannelId)
		{
			try
			{
				chatClient = new ChatClient(this);
				// Cleared before connecting, so an earlier Disconnect does not stop automatic
				// reconnects on this connection.
				disconnectRequested = false;
				chatClient.Connect(ChatAppSettings.AppId, 
					GameVersionSettings.Version, 
					new global::Photon.Chat.AuthenticationValues(userId));

				// Kept until OnConnected subscribes to them after the connection completes.
				tempChannelId = channelId;
				tempSystemChannelId = systemChannelId;
			}
			catch (Exception)
			{
				throw;
			}
		}

		public void Disconnect()
		{
			try
			{
				disconnectRequested = true;
				chatClient.Disconnect();
			}
			catch (Exception)
			{
				throw;
			}
		}

		public static void Subscribe(string channelId)
		{
			try
			{
				chatClient.Subscribe(new string[] { channelId });
			}
			catch (Exception)
			{
				throw;
			}
		}
		
		public static void Unsubscribe(string channelId)
		{
			try
			{
				chatClient.Unsubscribe(new string[] { channelId });
			}
			catch (Exception)
			{
				throw;
			}
		}
		
		public static void SendMessage(string channelId, string message)
		{
			chatClient.PublishMessage(channelId, message);
		}
		
		public static void ListenForMessages(Action<string, string[], object[]> listener)
		{
			try
			{
				getMessageListener = listener;
			}
			catch (Exception)
			{
				throw;
			}
		}
		
/*
 * IChatClientListener
 */
		public void DebugReturn(global::ExitGames.Client.Photon.DebugLevel level, string message)
		{
			if (level == global::ExitGames.Client.Photon.DebugLevel.ERROR) UnityEngine.Debug.LogError("[Chat] " + message);
			else if (level == global::ExitGames.Client.Photon.DebugLevel.WARNING) UnityEngine.Debug.LogWarning("[Chat] " + message);
			else UnityEngine.Debug.Log("[Chat] " + message);
		}

		public void OnDisconnected()
		{
			try
			{
				if (disconnectRequested)
				{
					return;
				}
				// Reconnects under the player name from the network manager rather than the userId
				// first given to Connect.
				chatClient.Connect(
					ChatAppSettings.AppId,
					GameVersionSettings.Version, 
					new global::Photon.Chat.AuthenticationValues(
						ExplodingQuestionsNetworkManager.Instance.GetMyPlayerName()));
			}
			catch (Exception)
			{
				throw;
			}
		}
		
		public void OnConnected()
		{
			try
			{
				chatClient.Subscribe(new string[] { PhotonChatAPI.tempChannelId });
				chatClient.Subscribe(new string[] { PhotonChatAPI.tempSystemChannelId });
			}
			catch (Exception)
			{
				throw;
			}
		}

		public void OnChatStateChange(global::Photon.Chat.ChatState state)
		{
			UnityEngine.Debug.Log("[Chat] State: " + state);
		}

		public void OnGetMessages(string channelName, string[] senders, object[] messages)
		{
			try
			{
				// ListenForMessages must have run before any channel message arrives.
				getMessageListener(channelName, senders, messages);
			}
			catch (Exception)
			{
				throw;
			}
		}

		public void OnPrivateMessage(string sender, object message, string channelName)
		{
			// A private message reaches the same listener as a channel's, under its private channel's name.
			getMessageListener?.Invoke(channelName, new[] { sender }, new[] { message });
		}

		public void OnSubscribed(string[] channels, bool[] results)
		{
			// The i < results.Length check keeps a shorter results array from causing an
			// out-of-range read.
			for (int i = 0; i < channels.Length; i++)
				if (i < results.Length && !results[i]) UnityEngine.Debug.LogWarning("[Chat] Could not subscribe to " + channels[i]);
		}

		public void OnUnsubscribed(string[] channels)
		{
			UnityEngine.Debug.Log("[Chat] Unsubscribed from " + string.Join(", ", channels));
		}

		public void OnStatusUpdate(string user, int status, bool gotMessage, object message)
		{
			UnityEngine.Debug.Log($"[Chat] {user} is now {status}");
		}

		public void OnUserSubscribed(string channel, string user)
		{
			UnityEngine.Debug.Log($"[Chat] {user} joined {channel}");
		}

		public void OnUserUnsubscribed(string channel, string user)
		{
			UnityEngine.Debug.Log($"[Chat] {user} left {channel}");
		}

		/// <summary>
		/// Call this repeatedly. Until Connect has created a client, it does nothing.
		/// </summary>
		public static void Service()
		{
			try
			{
				if (chatClient != null)
				{
					chatClient.Service();
				}
			}
			catch (Exception)
			{
				throw;
			}
		}
		
	}
	
}
