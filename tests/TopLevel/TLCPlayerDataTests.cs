using Xunit;

namespace Tests.TopLevel
{
    public class TLCPlayerDataTests
    {
        [Fact]
        public void TeamScoresSentAsNestedArraysReadBackPerPlayer()
        {
            var sent = new TLCPlayerDataArray(new[]
            {
                new TLCPlayerData("a", 1, 2, 3, 4, 5, 6),
                new TLCPlayerData("b", 2, 0, 1, 0, 7, 9)
            });

            var received = TLCPlayerDataArray.Decode(TLCPlayerDataArray.Encode(sent)).array;

            Assert.Equal(2, received.Length);
            var b = received[1];
            Assert.Equal(("b", 2, 0, 1, 0, 7, 9), (b.userId, b.teamId, b.kills, b.downs, b.revives, b.saves, b.dragged));
            Assert.Equal(("a", 6), (received[0].userId, received[0].dragged));
        }
    }
}
