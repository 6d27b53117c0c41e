/*
 * Both unique-random helpers must return distinct values in a half-open range: five from [10, 15)
 * are exactly 10 to 14, and twenty from [0, 1000) stay within 0 to 999. Asking for four from [0,
 * 3), which holds three, throws.
 */
using System;
using System.Linq;
using Xunit;

namespace Tests.TopLevel
{
    public class RandomExtensionTests
    {
        [Fact]
        public void BothSetsHoldDistinctValuesOfTheRangeAndTheSmallRangeRefusesMoreValuesThanItHolds()
        {
            Assert.Equal(new[] { 10, 11, 12, 13, 14 }, RandomExtension.UniqueRandomSetForSmallRange(5, 10, 15).OrderBy(v => v));

            int[] large = RandomExtension.UniqueRandomSetForLargeRange(20, 0, 1000);
            Assert.Equal(20, large.Distinct().Count());
            Assert.All(large, v => Assert.InRange(v, 0, 999));

            Assert.Throws<Exception>(() => RandomExtension.UniqueRandomSetForSmallRange(4, 0, 3));
        }
    }
}
