/*
 * Pins the math helpers to values that can be worked out by hand: the bounce and quadratic
 * easings, the quadratic curve, integer clamping, 2D rotation, and the two regimes of NearlyEqual.
 */
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class MathExtensionTests
    {
        [Fact]
        public void EasingsCurvesAndRotationLandOnTheirKnownPoints()
        {
            Assert.Equal(1f, MathExtension.EaseOutBounce(1f), 4);
            // At 6/11 the bounce gives exactly 0.75.
            Assert.Equal(0.75f, MathExtension.EaseOutBounce(6f / 11f), 4);
            // Passing 2.75 explicitly gives the same result as the one-argument overload at 0.8.
            Assert.Equal(MathExtension.EaseOutBounce(0.8f), MathExtension.EaseOutBounce(0.8f, 2.75f), 4);
            // 0.25 gives 2·0.25² = 0.125, and 0.75 gives the mirrored value 0.875.
            Assert.Equal(0.125f, MathExtension.QuadraticEaseInOut(0.25f), 5);
            Assert.Equal(0.875f, MathExtension.QuadraticEaseInOut(0.75f), 5);
            // At t = 0.5 the curve weights the points 0.25, 0.5 and 0.25: 0.5·(1, 2) + 0.25·(2, 0)
            // = (1, 1, 0).
            Assert.Equal(new Vector3(1f, 1f, 0f), MathExtension.QuadraticCurve(Vector3.zero, new Vector3(1f, 2f, 0f), new Vector3(2f, 0f, 0f), 0.5f));
            Assert.Equal(3, MathExtension.Clamp(7, 0, 3));
            Assert.Equal(0, MathExtension.Clamp(-1, 0, 3));

            // A 90-degree rotation turns (1, 0) to (0, 1), so positive angles turn
            // counter-clockwise.
            Vector2 turned = new Vector2(1f, 0f).Rotate(90f);
            Assert.Equal(0f, turned.x, 4);
            Assert.Equal(1f, turned.y, 4);
        }

        [Fact]
        public void NearlyEqualIsRelativeAwayFromZeroAbsoluteAtZeroAndExactForInfinities()
        {
            // The same difference of 1 between 100 and 101 passes at 0.005 but fails at 0.004, so
            // the tolerance scales with the size of the values.
            Assert.True(MathExtension.NearlyEqual(100f, 101f, 0.005f));
            Assert.False(MathExtension.NearlyEqual(100f, 101f, 0.004f));
            // Next to zero, 0.001 is within 0.01 but 0.1 is not.
            Assert.True(MathExtension.NearlyEqual(0f, 0.001f, 0.01f));
            Assert.False(MathExtension.NearlyEqual(0f, 0.1f, 0.01f));
            // Equal infinities compare equal, while infinity and MaxValue are never near, even
            // with an epsilon of 1.
            Assert.True(MathExtension.NearlyEqual(float.PositiveInfinity, float.PositiveInfinity));
            Assert.False(MathExtension.NearlyEqual(float.PositiveInfinity, float.MaxValue, 1f));
        }
    }
}
