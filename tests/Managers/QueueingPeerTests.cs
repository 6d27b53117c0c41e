/*
 * Drives a QueueingPeer against a room that a second LoadBalancingClient creates in the "eu"
 * region. Both callbacks are registered before Connect, because Connect reports the stats for each
 * queue filter. QueueForRoom must then report the region and the name of the room it joined.
 * Dispose must leave the peer's client disconnected.
 */
using System.Collections.Generic;
using Networking.Peers;
using Photon.Realtime;
using Xunit;

namespace Tests.Managers
{
    public class QueueingPeerTests
    {
        [Fact]
        public void OnReachingTheMasterThePeerGetsStatsForEachQueueAndAQueuedPlayerLearnsTheRoomItJoined()
        {
            var host = new LoadBalancingClient();
            var client = new LoadBalancingClient();
            // The peer wraps client, so the IsConnected check after Dispose reads the same
            // connection.
            var peer = new QueueingPeer(client, null);
            var stats = new List<(string region, GameStats row)>();
            (string region, string room) joined = default;
            peer.SetOnQueueStatsReceived((region, rows) => { foreach (var row in rows) stats.Add((region, row)); });
            peer.SetOnQueueFinished((region, room) => joined = (region, room));
            try
            {
                host.ConnectToRegionMaster("eu");
                host.OpCreateRoom(new EnterRoomParams { RoomName = "queue-room", RoomOptions = new RoomOptions { MaxPlayers = 4 } });

                // There are two filters, so two stats rows are expected; each one sees the host's
                // single open room holding its one player.
                peer.Connect(new AuthenticationValues("player"), new AppSettings(), "eu", new[] { "C0 = 1", "C0 = 2" });
                Assert.Equal(2, stats.Count);
                Assert.All(stats, s => Assert.Equal(("eu", 1, 1), (s.region, s.row.RoomsOpen, s.row.PlayersTotal)));

                peer.QueueForRoom("C0 = 1", new[] { "friend" });
                Assert.Equal(("eu", "queue-room"), joined);

                peer.Dispose();
                Assert.False(client.IsConnected);
            }
            finally
            {
                // Both clients are disconnected here even when an assertion fails.
                client.Disconnect();
                host.Disconnect();
            }
        }
    }
}
