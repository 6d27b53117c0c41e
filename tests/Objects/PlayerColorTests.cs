/*
 * Checks that PlayerColor's palette round-trips. Every id's colour maps back to that id through
 * GetColorId and through the Color32 overload of GetColor. Ids outside the list give the default
 * colour, and colours outside the palette give -1.
 */
using Objects;
using UnityEngine;
using Xunit;

namespace Tests.Objects
{
    public class PlayerColorTests
    {
        [Fact]
        public void EachPaletteColourMapsBackToItsIdAndOtherIdsOrColoursFindNothing()
        {
            for (int id = 0; id < PlayerColor.GetColorListLength(); id++)
            {
                Color32 colour = PlayerColor.GetColor(id);
                Assert.Equal(id, PlayerColor.GetColorId(colour));
                Assert.Equal(id, PlayerColor.GetColor(colour));
            }

            Assert.Equal(default(Color), PlayerColor.GetColor(-1));
            Assert.Equal(default(Color), PlayerColor.GetColor(PlayerColor.GetColorListLength()));
            Assert.Equal(-1, PlayerColor.GetColorId(new Color32(1, 2, 3, 255)));
            Assert.Equal(-1, PlayerColor.GetColor(new Color32(1, 2, 3, 255)));
        }
    }
}
