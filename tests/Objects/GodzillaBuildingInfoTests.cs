/*
 * Checks that GodzillaBuildingInfo.IsInside accepts a point only when it lies strictly between
 * buildingBoundsMin and buildingBoundsMax on both axes.
 */
using Objects.Shared;
using UnityEngine;
using Xunit;

namespace Tests.Objects
{
    public class GodzillaBuildingInfoTests
    {
        [Fact]
        public void APointIsInsideABuildingOnlyStrictlyWithinItsBounds()
        {
            var building = new GodzillaBuildingInfo { buildingBoundsMin = new Vector2(-2f, 1f), buildingBoundsMax = new Vector2(4f, 3f) };

            Assert.True(building.IsInside(new Vector2(0f, 2f)));
            // An x of 4 equals the max, and further down a y of 1 equals the min, so points lying
            // on an edge count as outside.
            Assert.False(building.IsInside(new Vector2(4f, 2f)));
            Assert.False(building.IsInside(new Vector2(-2.5f, 2f)));
            Assert.False(building.IsInside(new Vector2(0f, 3.5f)));
            Assert.False(building.IsInside(new Vector2(0f, 1f)));
        }
    }
}
