/*
 * Wraps a Photon LoadBalancingClient that connects to one region, requests lobby statistics and
 * joins a room through an SQL lobby. Connect stores the region and stat queries, then starts the
 * connection. Update must be called regularly, because client.Service is what delivers responses
 * to OnOperationResponse. When authentication succeeds on the master server, the stored queries
 * are sent for stats and the results go to the stats callback. A successful random join passes the
 * region and room name to the finish callback, and callbacks not yet set when a response arrives
 * are simply not called.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Realtime;

namespace Networking.Peers
{
	internal class QueueingPeer : IDisposable
	{
		public const string QueueingPeerKey = "IsQueueingPeer";
		public const string LobbyName = "GGDLobby";

		private bool disposedValue;
		private readonly LoadBalancingClient client;
		private readonly RegionHandler regionHandler;
		private QueueingFinished queueingFinished;
		private QueueingStats queueingStats;
		private AppSettings settings;
		private string[] statQueries;
		private string region;

		public bool IsDisposed
		{
			get => disposedValue;
			private set => disposedValue = value;
		}

		public QueueingPeer(RegionHandler rgnHndlr)
		{
			regionHandler = rgnHndlr;
			client = new LoadBalancingClient();
			client.OpResponseReceived += OnOperationResponse;
		}

		public QueueingPeer(LoadBalancingClient lbClient, RegionHandler rgnHndlr)
		{
			regionHandler = rgnHndlr;
			client = lbClient;

			if (client.LoadBalancingPeer.TransportProtocol == ConnectionProtocol.WebSocket ||
				client.LoadBalancingPeer.TransportProtocol == ConnectionProtocol.WebSocketSecure)
			{
				// Only for WebSocket and secure WebSocket transports is serialization switched to
				// GpBinaryV18; other transports keep the client's setting.
				client.LoadBalancingPeer.SerializationProtocolType = SerializationProtocol.GpBinaryV18;
			}

			client.OpResponseReceived += OnOperationResponse;
		}

		public bool IsOnMasterServer => client.Server == ServerConnection.MasterServer;

		public void Connect(AuthenticationValues authvls, AppSettings appSettings, string regionCode, string[] sqlQueriesForStats)
		{
			settings = appSettings;
			region = regionCode;
			statQueries = sqlQueriesForStats;

			// A copy is changed so the caller's settings object stays as passed; auth mode, the
			// fixed region and the cached best-region summary are set only on the copy.
			var settingsCopy = new AppSettings();
			settings.CopyTo(settingsCopy);
			settingsCopy.AuthMode = AuthModeOption.Auth;
			settingsCopy.FixedRegion = regionCode;
			settingsCopy.BestRegionSummaryFromStorage = regionHandler?.SummaryToCache;

			client.AuthValues = authvls;

			if (client.ConnectUsingSettings(settingsCopy) == false)
			{
				Console.WriteLine($"{GetType().Name} Error: Unable To Connect To Master Server: {region}");
			}
		}

		public void QueueForRoom(string sqlQuery, string[] reservedUsers)
		{
			// The outcome arrives later as a JoinRandomGame response in OnOperationResponse, not
			// as a return value.
			client.OpJoinRandomRoom(new OpJoinRandomRoomParams()
			{
				TypedLobby = new TypedLobby(LobbyName, LobbyType.SqlLobby),
				SqlLobbyFilter = sqlQuery,
				MatchingType = MatchmakingMode.RandomMatching,
				ExpectedUsers = reservedUsers,
			});
		}

		public void GetQueueStats(string[] sqlQueries)
		{
			var parameters = new Dictionary<byte, object>()
			{
				{ ParameterCode.LobbyName, LobbyName },
				{ ParameterCode.LobbyType, (byte)LobbyType.SqlLobby },
				{ ParameterCode.Data, sqlQueries }
			};

			// The reply is handled by the GetLobbyStats case, which reads one entry per stored
			// query, keyed by the query's index.
			client.LoadBalancingPeer.SendOperation(OperationCode.GetLobbyStats, parameters, SendOptions.SendReliable);
		}

		public void SetOnQueueFinished(QueueingFinished onQueueingFinishedCallback)
		{
			queueingFinished = (regionCode, roomCode) =>
			{
				Console.WriteLine($"QueueingPeer<<>>RunClientPeer().JoinRoomCode<<RegionCode::{regionCode},RoomCode::{roomCode}>>\n\n");
				onQueueingFinishedCallback?.Invoke(regionCode, roomCode);
			};
		}

		public void SetOnQueueStatsReceived(QueueingStats onQueueingStatsReceived)
		{
			queueingStats = (regionCode, stats) =>
			{
				onQueueingStatsReceived?.Invoke(regionCode, stats);
			};
		}

		public void Update()
		{
			client.Service();
		}

		public void Disconnect()
		{
			client.Disconnect();
		}

		public void Dispose()
		{
			// Returns early on repeated calls; the response handler is removed before
			// disconnecting, and the client itself is not disposed here.
			if (IsDisposed == true)
			{
				return;
			}

			client.OpResponseReceived -= OnOperationResponse;

			if (client.IsConnected == true)
			{
				client.Disconnect();
			}

			IsDisposed = true;
		}

		private void OnOperationResponse(OperationResponse info)
		{
			switch (info.OperationCode)
			{
				case OperationCode.Authenticate:
				case OperationCode.AuthenticateOnce:
					{
						if (info.ReturnCode == ErrorCode.Ok && IsOnMasterServer)
						{
							Console.WriteLine($"Queueing Peer Connected To Master Server");
							GetQueueStats(statQueries);
						}
					}
					break;
				case OperationCode.JoinRandomGame:
					{
						if (info.ReturnCode == ErrorCode.Ok)
						{
							string roomCode = info[ParameterCode.RoomName] as string;
							queueingFinished?.Invoke(region, roomCode);
						}
					}
					break;
				case OperationCode.GetLobbyStats:
					{
						if (info.ReturnCode == ErrorCode.Ok && statQueries != null)
						{
							// One GameStats per stored query, each read from the response
							// parameter keyed by that query's index; with two queries, keys 0 and
							// 1 are read.
							Span<GameStats> stats = new GameStats[statQueries.Length];
							for (int i = 0; i < stats.Length; i++)
							{
								stats[i] = new GameStats(info, (byte)i);
							}

							queueingStats?.Invoke(region, stats);
						}
					}
					break;
			}

			// Runs for every operation code, including ones not handled above, so any failed
			// response is logged.
			if (info.ReturnCode != ErrorCode.Ok)
			{
				Console.WriteLine($"{GetType().Name} Error: Operation {info.OperationCode} Failed: ({info.ReturnCode}) {info.DebugMessage}");
			}
		}
	}
}
