/*
 * Samples ranges many times. Every float draw from 0 to 10 must lie in range, and 240 to 360 of
 * 400 must exceed the middle, so draws lean toward the upper end. Over 300 draws, an int range of
 * 1 to 3 must produce both ends and the middle.
 */
using System.Collections.Generic;
using Xunit;

namespace Tests.TopLevel
{
    public class MinMaxRangeTests
    {
        [Fact]
        public void DrawsStayInRangeFloatsLeanToTheEndAndBothIntEndsAreReached()
        {
            var range = new MinMaxRange(0f, 10f);
            int aboveMiddle = 0;
            for (int i = 0; i < 400; i++)
            {
                float value = range.Value;
                Assert.True(range.IsInRange(value));
                if (value > range.RangeMiddle) aboveMiddle++;
            }
            Assert.InRange(aboveMiddle, 240, 360);
            // A value just past the upper end is out of range, so the bound has no slack.
            Assert.False(range.IsInRange(10.01f));

            var ints = new MinMaxRangeInt(1, 3);
            var seen = new SortedSet<int>();
            for (int i = 0; i < 300; i++) seen.Add(ints.Value);
            Assert.Equal(new[] { 1, 2, 3 }, seen);
            Assert.False(ints.IsInRange(4));
        }
    }
}
