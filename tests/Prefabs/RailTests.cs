using System.Collections.Generic;
using MelvoNo.Rails;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Prefabs
{
    public class RailTests
    {
        [Fact]
        public void TheSCurveRunsEndToEndThroughItsCentreAndItsBoxNearestPointAndLengthFollowTheSamples()
        {
            // From (-2,0) to (2,0), controls at (-1,1) and (1,-1).
            var rail = new Rail(Vector3.zero, 2f);
            Assert.Equal(new Vector2(-2, 0), rail.GetPosition(0f));
            Assert.Equal(new Vector2(2, 0), rail.GetPosition(1f));
            Assert.Equal(0f, rail.GetPosition(0.5f).magnitude, 5);
            Assert.Equal(-1.09375f, rail.GetPosition(0.25f).x, 5);
            Assert.Equal(0.28125f, rail.GetPosition(0.25f).y, 5);

            Assert.Equal(1f, rail.GetNearestProgress(new Vector2(3, 0.1f)));
            Assert.Equal(new Vector2(-2, 0), rail.GetNearestPoint(new Vector2(-5, 0)));

            // The highest sample is t = 0.2 (y = 0.288); the true peak (0.2887) lies between samples.
            RailBox box = rail.ComputeAndGetBox();
            Assert.Equal(-2f, box.x, 5);
            Assert.Equal(4f, box.width, 5);
            Assert.Equal(0.576f, box.height, 4);
            Assert.Equal(0.288f, box.Clamp(new Vector2(5, 5)).y, 4);

            // Half the chord (4) plus half the control polygon (4 * sqrt 2).
            Assert.Equal(2f + 2f * Mathf.Sqrt(2f), rail.EstimatedLength(), 4);

            // Six points close the chain: the second segment ends back on point 0.
            var loop = new List<Vector3> { new(0, 0), new(1, 1), new(2, 1), new(3, 0), new(2, -1), new(1, -1) };
            Set(rail, "points", loop);
            Assert.Equal(2, rail.GetNumSegments());
            Assert.Equal(Vector2.zero, rail.GetPosition(1f));
            Assert.Equal(new Vector2(3, 0), rail.GetPosition(0.5f));
            Assert.Equal(loop[5], rail[-1]);
        }
    }
}
