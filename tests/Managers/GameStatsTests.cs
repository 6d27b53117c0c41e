/*
 * Checks that GameStats reads six counts from the int array stored under a given key of an
 * OperationResponse, and that a row with fewer than six values, a key never set, or a null
 * response each give the default GameStats.
 */
using ExitGames.Client.Photon;
using Networking.Peers;
using Xunit;

namespace Tests.Managers
{
    public class GameStatsTests
    {
        [Fact]
        public void AQueuesRowGivesItsCountsAndAMissingOrShortRowReadsAsAnEmptyLobby()
        {
            var reply = new OperationResponse();
            reply[0] = new[] { 3, 1, 4, 6, 9, 20 };
            reply[1] = new[] { 3, 1, 4 };

            var full = new GameStats(reply, 0);
            Assert.Equal((3, 1, 4, 6, 9, 20), (full.RoomsOpen, full.RoomsClosed, full.PlayersWaiting, full.PlayersPlaying, full.PlayersActivity, full.PlayersActivityHistorical));
            Assert.Equal(10, full.PlayersTotal);
            Assert.Equal(default(GameStats), new GameStats(reply, 1));
            Assert.Equal(default(GameStats), new GameStats(reply, 2));
            Assert.Equal(default(GameStats), new GameStats(null, 0));
        }
    }
}
