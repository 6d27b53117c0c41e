/*
 * Checks that the collider optimiser simplifies a polygon path when validated and always works
 * from the path it first saw. A fine tolerance drops the collinear point (1, 0), and a coarse one
 * reduces the shape further. Returning to the fine tolerance gives the square again. Each result
 * repeats its first point at the end.
 */
using System.Reflection;
using MelvoNo.ColliderExtensions;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Prefabs
{
    public class PolygonColliderOptimizerTests
    {
        static void Validate(PolygonColliderOptimizer optimizer, double tolerance)
        {
            Set(optimizer, "tolerance", tolerance);
            // OnValidate is private, so it is called through reflection, as the editor would call
            // it after the tolerance changes.
            typeof(PolygonColliderOptimizer).GetMethod("OnValidate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(optimizer, null);
        }

        [Fact]
        public void ValidatingDropsCollinearPointsKeepsEveryCornerAndAlwaysStartsFromTheOriginalPath()
        {
            var go = new GameObject("wall");
            var collider = go.AddComponent<PolygonCollider2D>();
            collider.SetPath(0, new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(2, 0), new Vector2(2, 2), new Vector2(0, 2) });
            var optimizer = go.AddComponent<PolygonColliderOptimizer>();
            Vector2[] square = { new(0, 0), new(2, 0), new(2, 2), new(0, 2), new(0, 0) };

            Validate(optimizer, 0.05);
            Assert.Equal(square, collider.GetPath(0));

            // A coarse tolerance flattens the square; going back to the fine one rebuilds it from the original points.
            Validate(optimizer, 5);
            Assert.Equal(new Vector2[] { new(0, 0), new(0, 2), new(0, 0) }, collider.GetPath(0));
            Validate(optimizer, 0.05);
            Assert.Equal(square, collider.GetPath(0));
        }
    }
}
