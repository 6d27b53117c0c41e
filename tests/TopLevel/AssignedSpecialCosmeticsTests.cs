/*
 * Round-trips two cosmetic assignments through their encoded network form, then checks that
 * decoding turns a bad entry into a null slot without losing the good ones, and that empty input
 * gives null in both directions.
 */
using System.Collections.Generic;
using Xunit;

namespace Tests.TopLevel
{
    public class AssignedSpecialCosmeticsTests
    {
        [Fact]
        public void AssignmentsSurviveTheirNetworkFormAndABrokenSlotComesBackAsNull()
        {
            // The encoded result is indexable, and sent[0] is reused below as the encoded p1
            // entry.
            var sent = AssignedSpecialCosmetics.EncodeList(new List<AssignedSpecialCosmetics>
            {
                new AssignedSpecialCosmetics("p1", new SpecialCosmetics("crown", "cape")),
                new AssignedSpecialCosmetics("p2", new SpecialCosmetics("horns", null)),
            });
            List<AssignedSpecialCosmetics> back = AssignedSpecialCosmetics.DecodeList(sent);
            Assert.Equal(("p1", "crown", "cape"), (back[0].entityId, back[0].cosmetics.hat, back[0].cosmetics.clothes));
            Assert.Equal(("p2", "horns", (string)null), (back[1].entityId, back[1].cosmetics.hat, back[1].cosmetics.clothes));

            // An int id in the first slot and a null cosmetics value in the second each decode to
            // null. The valid p1 entry after them still decodes, so one bad entry does not abort
            // the list.
            var broken = AssignedSpecialCosmetics.DecodeList(new object[] { new object[] { 12, sent[0] }, new object[] { "p3", null }, sent[0] });
            Assert.Equal(new[] { null, null, "p1" }, broken.ConvertAll(c => c?.entityId));
            Assert.Null(AssignedSpecialCosmetics.EncodeList(new List<AssignedSpecialCosmetics>()));
            Assert.Null(AssignedSpecialCosmetics.DecodeList(null));
        }
    }
}
