/*
 * Keeps one shared AppSync realtime connection, authenticated with a token fetched over HTTP, and
 * lets callers publish, query and subscribe to named channels through it. Every public network
 * method first awaits InitializeIfNeeded, which reconnects when there is no client, the token has
 * expired, the Appsync id changed or a caller forces it, and concurrent callers share the
 * initialization already in flight. Each subscription runs on its own copy of the shared client,
 * stored under a key of query text plus channel name so UnsubscribeFromChannel can find and close
 * it. Multi-channel subscriptions are batched at most 200 channels per client, and each batch
 * client is keyed by a fresh GUID. Extension helpers build channel names, wrap serialized chat,
 * friend-accept and status payloads into DataPacketObject, and parse them back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AWS.AppSync.Client;
using BestHTTP;
using Objects;
using UnityEngine;

namespace APIs.AppSync
{
	public static class AppSyncAPI
	{
		private static BetterAppSyncClient client;
		/// <summary>
		/// Uses the same query-plus-channel key as subscriptionClients, so SubscribeToChannel and
		/// UnsubscribeFromChannel add and remove entries in both together.
		/// </summary>
		private static readonly Dictionary<string, KeyValuePair<Guid, Action<DataPacket>>> subscriptionQueries = new();
		private static readonly Dictionary<string, BetterAppSyncClient> subscriptionClients = new();
		/// <summary>
		/// Holds one client per batch of up to GROUPING_LIMIT channels, keyed by a random GUID
		/// because a batch has no single channel name.
		/// </summary>
		private static Dictionary<Guid, BetterAppSyncClient> groupedSubscriptionClients = new();
		private static List<string> groupedSubscriptionChannels = new();
		/// <summary>
		/// Batch size for SubscribeToMultipleChannels: 450 channels become three queries of 200,
		/// 200 and 50.
		/// </summary>
		private const int GROUPING_LIMIT = 200;
		private const string AWS_TEST_URL = "wss://realtime-test.example/graphql";
		private const string AWS_PROD_URL = "wss://realtime.example/graphql";
		/// <summary>
		/// This is the endpoint Initialize passes to the client constructor.
		/// </summary>
		private const string AWS_URL = "wss://realtime.example/graphql";
		private const string API_KEY = "YOUR_APPSYNC_API_KEY";
		private static string currentToken;
		public static string currentAppsyncId;
		/// <summary>
		/// Uses the same units as TransferData.currentTimestamp. Setting it to zero makes
		/// IsTokenExpired true whenever timestamps are valid.
		/// </summary>
		private static long tokenExpirationTimestamp;
		public static bool isInitializing;
		/// <summary>
		/// Lets callers that arrive during a connection await the same task instead of opening a
		/// second connection.
		/// </summary>
		private static Task<RequestState> initializingTask;

		public static async Task<RequestState> InitializeIfNeeded(bool force = false, string newId = "")
		{
			if (isInitializing && initializingTask != null)
				return await initializingTask;

			// An empty newId skips the id comparison, so only a non-empty id that differs from
			// currentAppsyncId triggers a reconnect.
			if (force || client == null || IsTokenExpired() || (newId != "" && newId != currentAppsyncId))
			{
				initializingTask = Initialize();
				return await initializingTask;
			}

			// The existing connection is reused, and success is reported without any network call.
			return new RequestState(true);
		}

		/// <summary>
		/// Close is called without awaiting. The dictionaries are cleared right after, so later
		/// subscriptions start from empty maps.
		/// </summary>
		public static void DeInitialize()
		{
			if (client != null)
				client.Close();

			foreach (var kvp in subscriptionClients)
				kvp.Value.Close();

			foreach (var kvp in groupedSubscriptionClients)
				kvp.Value.Close();

			client = null;
			subscriptionClients.Clear();
			subscriptionQueries.Clear();
			groupedSubscriptionClients.Clear();
		}

		private static async Task<RequestState> Initialize()
		{
			isInitializing = true;

			try
			{
				var tokenResponse = await FetchJWTToken();
				// A failed or empty token leaves the old client and token untouched and returns
				// the default failure state.
				if (tokenResponse.isFaulted || string.IsNullOrEmpty(tokenResponse.response.str))
				{
					isInitializing = false;
					return RequestState.defaultResponse;
				}

				currentToken = tokenResponse.response.str;
				currentAppsyncId = Store.GetVariable<string>("Appsync_Id");
				// With currentTimestamp 1,000,000, expiry is 1,000,000 + 3,600,000 − 10,000 =
				// 4,590,000, which is one hour minus the ten-second padding.
				tokenExpirationTimestamp = TransferData.currentTimestamp + 3600000 - 10000; //10 seconds padding

				client = new BetterAppSyncClient(AWS_URL, API_KEY);
				// The error delegate only logs. The boolean that Connect returns decides the state
				// handed back.
				var connected = await client.Connect<BaseResponse<object>>(delegate (Exception e)
				{
					Console.LogWarning(e, onlyInEditor: false);
				});

				isInitializing = false;
				return new RequestState(connected, connected? "Connected" : "Connection count not be established");
			}
			catch(Exception e)
			{
				Console.LogWarning(e, onlyInEditor: false);
				isInitializing = false;
				return RequestState.defaultResponse;
			}
		}

		/// <summary>
		/// The callback receives the same state the method returns. On an exception the callback is
		/// skipped and only the default response is returned.
		/// </summary>
		public static async Task<RequestState> PublishToChannel(string channel, DataPacketObject dataObject, Action<RequestState> onPublishFinished = null)
		{
			try
			{
				var initializeState = await InitializeIfNeeded();
				if (initializeState.isFaulted)
					return RequestState.defaultResponse;

				var queryOptions = AppSyncQueries.GeneratePublishQuery(channel, dataObject);
				var queryResponse = await client.PublishAsync<object>(queryOptions);

				onPublishFinished?.Invoke(new RequestState(!queryResponse.isFaulted, queryResponse.response));
				return new RequestState(!queryResponse.isFaulted, queryResponse.response);
			}
			catch(Exception e)
			{
				Console.LogWarning(e, onlyInEditor: false);
				return RequestState.defaultResponse;
			}
		}

		/// <summary>
		/// Differs from PublishToChannel only in building the query with
		/// GeneratePublishQueryPersistence.
		/// </summary>
		public static async Task<RequestState> PublishToChannelPersistent(string channel, DataPacketObject dataObject, Action<RequestState> onPublishFinished = null)
		{
			try
			{
				var initializeState = await InitializeIfNeeded();
				if (initializeState.isFaulted)
					return RequestState.defaultResponse;

				var queryOptions = AppSyncQueries.GeneratePublishQueryPersistence(channel, dataObject);
				var queryResponse = await client.PublishAsync<object>(queryOptions);

				onPublishFinished?.Invoke(new RequestState(!queryResponse.isFaulted, queryResponse.response));
				return new RequestState(!queryResponse.isFaulted, queryResponse.response);
			}
			catch (Exception e)
			{
				Console.LogWarning(e, onlyInEditor: false);
				return RequestState.defaultResponse;
			}
		}

		public static async Task<RequestResponse<DataPacket>> QueryChannel(string channel, Action<RequestResponse<DataPacket>> onQueryFinished = null)
		{
			try
			{
				var initializeState = await InitializeIfNeeded();
				if (initializeState.isFaulted)
					return RequestResponse<DataPacket>.defaultResponse;

				var queryOptions = AppSyncQueries.GenerateQueryQuery(channel);
				var queryResponse = await client.QueryAsync<object>(queryOptions);

				// The response is cast with as, so a result that is not a DataPacket gives null
				// data even when the query did not fault.
				onQueryFinished?.Invoke(new RequestResponse<DataPacket>(!queryResponse.isFaulted, queryResponse.response as DataPacket));
				return new RequestResponse<DataPacket>(!queryResponse.isFaulted, queryResponse.response as DataPacket);
			}
			catch (Exception e)
			{
				Console.LogWarning(e, onlyInEditor: false);
				return RequestResponse<DataPacket>.defaultResponse;
			}
		}

		public static async Task<RequestState> SubscribeToChannel(string channel, Action<DataPacket> callback, Action<RequestState> onSubscribeFinished = null, Guid customGUID = new Guid())
		{
			try
			{
				var initializeState = await InitializeIfNeeded();
				if (initializeState.isFaulted)
					return RequestState.defaultResponse;

				var queryOptions = AppSyncQueries.GenerateSubscriptionQuery(channel);
				// The copy gives the subscription its own connection, so closing it later leaves
				// the shared client open.
				var subSubscriptionClient = BetterAppSyncClient.Copy(client);
				var subscriptionState = await subSubscriptionClient.SubscribeAsync<object>(queryOptions, delegate (object response)
				{
					//Remove subscribe success message
					if (response is string)
						return;

					//Remove prefix before data
					DataPacket parsedObj = null;
					// A response that is neither a string nor a BaseResponse<DataPacket> still
					// reaches the callback, as null.
					if (response is BaseResponse<DataPacket>)
					{
						var parsedResponses = response as BaseResponse<DataPacket>;
						parsedObj = parsedResponses.data.OnReceiveMessage;
					}
					callback(parsedObj);
				});

				// Dictionary.Add throws if this channel is already subscribed, and the catch then
				// turns that into the default failure response.
				subscriptionQueries.Add(queryOptions.Query + $"{channel}", new KeyValuePair<Guid, Action<DataPacket>>(customGUID, callback));
				subscriptionClients.Add(queryOptions.Query + $"{channel}", subSubscriptionClient);
				onSubscribeFinished?.Invoke(new RequestState(!subscriptionState.isFaulted, subscriptionState.response));

				// The response text goes only to onSubscribeFinished. The returned state carries
				// just the success flag.
				return new RequestState(!subscriptionState.isFaulted);
			}
			catch (Exception e)
			{
				Console.LogWarning(e, onlyInEditor: false);
				return RequestState.defaultResponse;
			}
		}

		public static async Task UnsubscribeFromMultipleChannels()
		{
			// ToDictionary iterates a snapshot, so the live dictionary can change while each Close
			// is awaited.
			foreach (var groupedClient in groupedSubscriptionClients.ToDictionary(k => k.Key, v => v.Value))
			{
				await groupedClient.Value.Close();
			}
		}

		public static async Task<RequestState> SubscribeToMultipleChannels(Dictionary<string, Action<DataPacket>> channelsCallbacks, Action<RequestState> onSubscribeFinished = null, Guid customGUID = new Guid())
		{
			try
			{
				var initializeState = await InitializeIfNeeded();
				if (initializeState.isFaulted)
					return RequestState.defaultResponse;

				// Integer division of the index by GROUPING_LIMIT groups the channels: indices
				// 0–199 fall in group 0 and 200–399 in group 1. Each group is rebuilt as its own
				// channel-to-callback dictionary.
				foreach (var splitChannelsCallbacks in channelsCallbacks.Select((x, i) => new { Index = i, Value = x }).GroupBy(item => Convert.ToInt32(item.Index / GROUPING_LIMIT), item => item.Value).Select(g => g.ToDictionary(x => x.Key, x => x.Value)))
				{
					var queryOptions = AppSyncQueries.GenerateMultiSubscriptionQuery(splitChannelsCallbacks.Keys.ToList());
					var subSubscriptionClient = BetterAppSyncClient.Copy(client);
					var subscriptionState = await subSubscriptionClient.SubscribeAsync<object>(queryOptions, delegate (object response)
					{
						//Remove subscribe success message
						if (response is string)
							return;

						//Remove prefix before data
						DataPacket parsedObj = null;
						if (response is BaseResponse<DataPacket>)
						{
							var parsedResponses = response as BaseResponse<DataPacket>;
							parsedObj = parsedResponses.data.OnReceiveMessage;
						}

						//Relay to each callback
						for (int i = 0; i < splitChannelsCallbacks.Count; i++)
						{
							// Only the callback whose key equals the packet's Channel runs. Null
							// packets and packets for channels outside this batch are dropped.
							if (parsedObj != null && parsedObj.Channel == splitChannelsCallbacks.ElementAt(i).Key)
								splitChannelsCallbacks[parsedObj.Channel](parsedObj);
						}
					});

					Guid guid = new Guid();
					guid = Guid.NewGuid();
					groupedSubscriptionClients.Add(guid, subSubscriptionClient);
					// A faulted batch still keeps its client in groupedSubscriptionClients, but
					// its channels are not recorded.
					if (!subscriptionState.isFaulted)
					{
						groupedSubscriptionChannels.AddRange(splitChannelsCallbacks.Keys);
					}

					onSubscribeFinished?.Invoke(new RequestState(!subscriptionState.isFaulted, subscriptionState.response));
				}

				// Success is returned even if some batches faulted. Each batch's own outcome is
				// reported only through onSubscribeFinished.
				return new RequestState(true);
			}
			catch (Exception e)
			{
				Console.LogWarning(e, onlyInEditor: false);
				return RequestState.defaultResponse;
			}
		}

		public static async Task<RequestState> UnsubscribeFromChannel(string channel)
		{
			try
			{
				var initializeState = await InitializeIfNeeded();
				if (initializeState.isFaulted)
					return RequestState.defaultResponse;

				// The lookup matches the exact composite key built for the channel. With
				// no match the key is null and ContainsKey throws, which the catch reports as
				// failure.
				var expectedKey = AppSyncQueries.GenerateSubscriptionQuery(channel).Query + $"{channel}";
				var queryKey = subscriptionQueries.FirstOrDefault(x => x.Key == expectedKey).Key;
				if(subscriptionClients.ContainsKey(queryKey))
				{
					var client = subscriptionClients[queryKey];
					client.Close();
					subscriptionClients.Remove(queryKey);
				}

				if (subscriptionQueries.ContainsKey(queryKey))
					subscriptionQueries.Remove(queryKey);

				return new RequestState(true);
			}
			catch (Exception e)
			{
				Console.LogWarning(e, onlyInEditor: false);
				return RequestState.defaultResponse;
			}
		}

		/// <summary>
		/// Races the HTTP request against a 10,000 ms delay, on top of the request's own timeout,
		/// so token fetching waits at most about ten seconds.
		/// </summary>
		private static async Task<RequestResponse<StringResponse>> FetchJWTToken()
		{
			var httpRequest = new BestHTTP.HTTPRequest(new Uri("https://functions.example/api/functions/" + "AppsyncJWT"));
			httpRequest.Timeout = TimeSpan.FromMilliseconds(10000);

			var httpRequestTask = httpRequest.GetHTTPResponseAsync();
			Task delayTask = Task.Delay(10000);

			var finishedTask = await Task.WhenAny(httpRequestTask, delayTask);
			// On a timeout the default failure response is returned, and Initialize treats that as
			// faulted.
			if(finishedTask == delayTask)
			{
				return RequestResponse<StringResponse>.defaultResponse;
			}
			else
			{
				// Result does not block here because WhenAny showed the task has finished. The
				// status is always passed as 200, and success comes from IsSuccess.
				var httpResponse = httpRequestTask.Result;
				return new RequestResponse<StringResponse>(httpResponse.IsSuccess, new StringResponse(httpResponse.DataAsText), "", 200);
			}
		}

		/// <summary>
		/// When TransferData.isTimestampValid is not true this returns false, so a token is never
		/// treated as expired without a valid clock.
		/// </summary>
		public static bool IsTokenExpired() => TransferData.isTimestampValid == true && (TransferData.currentTimestamp > tokenExpirationTimestamp);

		/// <summary>
		/// The order matters. DeInitialize drops every client, and zeroing the expiry together with
		/// force=true makes InitializeIfNeeded fetch a new token and connect again.
		/// </summary>
		public static async Task ForceReinitialization(string newId = "", bool unSubFromAll = false)
		{
			//Close all clients
			DeInitialize();

			//Reset expiration
			tokenExpirationTimestamp = 0;

			await InitializeIfNeeded(true, newId);
		}

		public static string GetLocalChannel(this string channel)
		{
			return "friend/" + channel;
		}

		/// <summary>
		/// Orders the two ids so both users derive the same name. With channel "player/bob" and
		/// friendId "alice", Compare("alice","bob") is negative, there is no reverse, and the
		/// result is "friend/alicebob".
		/// </summary>
		public static string GetUserChannel(this string channel, string friendId)
		{
			var userIds = new List<string>() { friendId, channel.Replace("player/", "") };
			if (string.Compare(userIds[0], userIds[1]) >= 0)
				userIds.Reverse();

			var channelName = userIds[0] + "" + userIds[1];
			return "friend/" + channelName;
		}

		public static DataPacketObject GenerateSendChatMessageObject(ChatMessage message)
		{
			//Create JSON
			var msgString = JsonUtility.ToJson(message);

			//Check if data is valid
			var msgBytes = System.Text.Encoding.UTF8.GetBytes(msgString);
			// A payload of 910 UTF-8 bytes or more yields null instead of a packet, so callers
			// must check for null before publishing.
			if (msgBytes.Length >= 910)
				return null;

			var dataObject = new DataPacketObject();
			dataObject.Messages = msgString;
			dataObject.Status = "";

			return dataObject;
		}

		/// <summary>
		/// Serializes with Newtonsoft, unlike the chat and status builders, which use JsonUtility.
		/// The same 910-byte limit applies.
		/// </summary>
		public static DataPacketObject GenerateSendAcceptFriendRequestObject(AcceptFriendRequest accept)
		{
			//Create JSON
			var acceptString = Newtonsoft.Json.JsonConvert.SerializeObject(accept);

			//Check if data is valid
			var acceptBytes = System.Text.Encoding.UTF8.GetBytes(acceptString);
			if (acceptBytes.Length >= 910)
				return null;

			var dataObject = new DataPacketObject();
			dataObject.Messages = acceptString;
			dataObject.Status = "";

			return dataObject;
		}

		public static DataPacketObject GenerateSendUserStatusObject(DataPacketStatusObject status)
		{
			//Create JSON
			var statusString = JsonUtility.ToJson(status);

			//Check if data is valid
			var statusBytes = System.Text.Encoding.UTF8.GetBytes(statusString);
			if (statusBytes.Length >= 910)
				return null;

			var dataObject = new DataPacketObject();
			// Status packets carry the payload in Status and leave Messages empty, which is how
			// the parse helpers tell the two kinds apart.
			dataObject.Messages = "";
			dataObject.Status = statusString;

			return dataObject;
		}

		public static ChatMessage ParseDataPacketToChatMessage(this DataPacket dataPacket)
		{
			// An empty or null Messages returns null, so a status-only packet never produces a
			// chat message.
			if (!string.IsNullOrEmpty(dataPacket.Messages) && dataPacket.Messages != "")
			{
				var chatMessage = Newtonsoft.Json.JsonConvert.DeserializeObject<ChatMessage>(dataPacket.Messages);
				return chatMessage;
			}

			return null;
		}

		public static AcceptFriendRequest ParseDataPacketToAcceptFriendRequest(this DataPacket dataPacket)
		{
			if (!string.IsNullOrEmpty(dataPacket.Messages) && dataPacket.Messages != "")
			{
				var acceptFriendRequest = Newtonsoft.Json.JsonConvert.DeserializeObject<AcceptFriendRequest>(dataPacket.Messages);
				return acceptFriendRequest;
			}

			return null;
		}

		public static DataPacketStatusObject ParseDataPacketToUserStatus(this DataPacket dataPacket)
		{
			if (!string.IsNullOrEmpty(dataPacket.Status) && dataPacket.Status != "")
			{
				// Status is read back with JsonUtility, the same serializer
				// GenerateSendUserStatusObject writes with.
				var userStatus = JsonUtility.FromJson<DataPacketStatusObject>(dataPacket.Status);
				return userStatus;
			}

			return null;
		}
	}
}
