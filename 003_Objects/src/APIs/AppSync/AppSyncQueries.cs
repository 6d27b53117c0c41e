using System;
using System.Collections.Generic;
using System.Linq;
using AWS.AppSync.Client;
using Newtonsoft.Json;

namespace APIs.AppSync
{
	/// <summary>The GraphQL operations of the game's channels: publish (plain or kept), read the last packet, and subscribe.</summary>
	public static class AppSyncQueries
	{
		private const string PACKET_FIELDS = "senderId Channel data { Messages Status }";

		public static QueryOptions GeneratePublishQuery(string channel, DataPacketObject dataObject) =>
			Options($"mutation {{ publish(channel: {Quote(channel)}, data: {Quote(JsonConvert.SerializeObject(dataObject))}) {{ {PACKET_FIELDS} }} }}");

		/// <summary>A publish the server keeps, so a later query of the channel reads it.</summary>
		public static QueryOptions GeneratePublishQueryPersistence(string channel, DataPacketObject dataObject) =>
			Options($"mutation {{ publishPersistent(channel: {Quote(channel)}, data: {Quote(JsonConvert.SerializeObject(dataObject))}) {{ {PACKET_FIELDS} }} }}");

		public static QueryOptions GenerateQueryQuery(string channel) =>
			Options($"query {{ getChannel(channel: {Quote(channel)}) {{ {PACKET_FIELDS} }} }}");

		public static QueryOptions GenerateSubscriptionQuery(string channel) =>
			Options($"subscription {{ OnReceiveMessage(channel: {Quote(channel)}) {{ {PACKET_FIELDS} }} }}");

		/// <summary>One subscription for the channels together.</summary>
		public static QueryOptions GenerateMultiSubscriptionQuery(List<string> channels) =>
			Options($"subscription {{ OnReceiveMessage(channels: [{string.Join(", ", channels.Select(Quote))}]) {{ {PACKET_FIELDS} }} }}");

		private static string Quote(string value) => JsonConvert.SerializeObject(value ?? "");

		private static QueryOptions Options(string query) => new QueryOptions { Query = query, SubscriptionId = Guid.NewGuid() };
	}

	/// <summary>A subscription's message as the server sends it: its data, under the subscription's name.</summary>
	public class BaseResponse<T>
	{
		public class ResponseData
		{
			public T OnReceiveMessage;
		}

		public ResponseData data;
	}

	/// <summary>The game's log: warnings can be kept to the editor.</summary>
	public static class Console
	{
		public static void LogWarning(Exception e, bool onlyInEditor = true)
		{
			if (!onlyInEditor || UnityEngine.Application.isEditor)
				UnityEngine.Debug.LogWarning(e);
		}
	}

	/// <summary>Variables kept on this device by key.</summary>
	public static class Store
	{
		public static T GetVariable<T>(string key) =>
			UnityEngine.PlayerPrefs.HasKey(key) ? (T)Convert.ChangeType(UnityEngine.PlayerPrefs.GetString(key), typeof(T)) : default;

		public static void SetVariable<T>(string key, T value) => UnityEngine.PlayerPrefs.SetString(key, Convert.ToString(value));
	}

	/// <summary>The time the transfers are stamped with: this device's clock in Unix milliseconds.</summary>
	public static class TransferData
	{
		public static long currentTimestamp => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

		/// <summary>Whether the clock can be trusted (it reads after the Unix epoch).</summary>
		public static bool isTimestampValid => currentTimestamp > 0;
	}

	/// <summary>The packet's channel, and its message and status texts (the data's).</summary>
	public partial class DataPacket
	{
		public string Channel;

		public string Messages => data != null ? data.Messages : null;

		public string Status => data != null ? data.Status : null;
	}

	/// <summary>The data's message text, and its status as JSON text.</summary>
	public partial class DataPacketObject
	{
		public string Messages
		{
			get => message;
			set => message = value;
		}

		public string Status
		{
			get => status != null ? UnityEngine.JsonUtility.ToJson(status) : "";
			set => status = string.IsNullOrEmpty(value) ? null : UnityEngine.JsonUtility.FromJson<DataPacketStatusObject>(value);
		}
	}
}
