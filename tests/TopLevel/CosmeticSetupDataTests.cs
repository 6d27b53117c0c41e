/*
 * CosmeticSetupData and CosmeticSetupDataArray turn player cosmetics into network messages and
 * back. The first test round-trips one custom set and one empty set, both as an array and as a
 * single item. The second checks that empty or short input produces null.
 */
using System;
using Xunit;

namespace Tests.TopLevel
{
    public class CosmeticSetupDataTests
    {
        [Fact]
        public void PlayersCosmeticsCrossTheNetworkAndBack()
        {
            // p1 carries a feather count of 3 and eight named items; p2 uses the empty set.
            var sent = new[]
            {
                new CosmeticSetupData("p1", true, new CosmeticsData(3, "hat", "coat", "eyes", "fart", "pet", "sting", "banner", "card")),
                new CosmeticSetupData("p2", false, CosmeticsData.Empty()),
            };
            var received = CosmeticSetupDataArray.Decode(CosmeticSetupDataArray.Encode(sent)).array;

            Assert.Equal(2, received.Length);
            Assert.Equal("p1", received[0].userId);
            Assert.True(received[0].isCustom);
            Assert.Equal(3, received[0].cosmetics.feather);
            Assert.Equal("card", received[0].cosmetics.card);
            // The empty set's hat decodes back to the CST_EMPTY_HATS value.
            Assert.Equal(CosmeticsData.CST_EMPTY_HATS, received[1].cosmetics.hat);

            var one = CosmeticSetupData.Decode(CosmeticSetupData.Encode(sent[0]));
            Assert.Equal("pet", one.cosmetics.pet);
        }

        [Fact]
        public void EmptyOrShortMessagesDecodeToNothing()
        {
            // An empty array encodes to null, and null decodes to null.
            Assert.Null(CosmeticSetupDataArray.Encode(Array.Empty<CosmeticSetupData>()));
            Assert.Null(CosmeticSetupDataArray.Decode(null));
            // A message with only a user id and a flag is too short, so it decodes to null.
            Assert.Null(CosmeticSetupData.Decode(new object[] { "p1", true }));
            // Two cosmetic values are too few to build a CosmeticsData, so cosmetics stays null.
            Assert.Null(new CosmeticSetupData("p1", false, new object[] { 1, "hat" }).cosmetics);
        }
    }
}
