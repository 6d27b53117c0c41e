using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class ColorDataTests
    {
        [Fact]
        public void AColourSurvivesItsNetworkFormAndAShortMessageGivesNoColour()
        {
            ColorData back = ColorData.Decode(ColorData.Encode(ColorData.Orange()));
            Assert.Equal(new Color(1f, 0.65f, 0.46f, 1f), back.GetColor());

            Assert.Equal(default(ColorData), ColorData.Decode(new object[] { 1f, 1f, 1f }));
        }
    }
}
