/*
 * Takes every public static method of Ease as a float-to-float curve. It checks that all 31 start
 * at 0 and end at 1 within 1e-4, and that each InOut curve passes 0.5 at half time. The back
 * curves must overshoot below 0 and above 1, and OutBounce must fall between 0.4 and 0.5.
 */
using System;
using System.Linq;
using System.Reflection;
using Tweening;
using Xunit;

namespace Tests.Objects
{
    public class EaseTests
    {
        [Fact]
        public void EveryCurveRunsFromZeroToOneTheInOutOnesPassHalfWayAtHalfTimeAndBackAndBounceTurnBack()
        {
            // CreateDelegate throws for a method of any other signature, so every public static
            // method must take and return a float.
            var curves = typeof(Ease).GetMethods(BindingFlags.Public | BindingFlags.Static)
                .ToDictionary(m => m.Name, m => (Func<float, float>)m.CreateDelegate(typeof(Func<float, float>)));
            Assert.Equal(31, curves.Count);

            foreach (var (name, curve) in curves)
            {
                Assert.True(Math.Abs(curve(0f)) < 1e-4f, name + " at 0");
                Assert.True(Math.Abs(curve(1f) - 1f) < 1e-4f, name + " at 1");
                if (name.StartsWith("InOut")) Assert.True(Math.Abs(curve(0.5f) - 0.5f) < 1e-3f, name + " at 0.5");
            }
            Assert.True(Ease.InBack(0.3f) < 0f && Ease.OutBack(0.7f) > 1f);
            Assert.True(Ease.OutBounce(0.4f) > Ease.OutBounce(0.5f));
        }
    }
}
