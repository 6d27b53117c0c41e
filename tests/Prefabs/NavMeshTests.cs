using System.Collections.Generic;
using MelvoNo;
using UnityEngine;
using Xunit;

namespace Tests.Prefabs
{
    public class NavMeshTests
    {
        static NavMeshPoint Point(int index, float x, float y, byte type, params int[] joined) =>
            new NavMeshPoint { pointIndex = index, position = new Vector2(x, y), type = type, joinedPoints = new List<int>(joined) };

        [Fact]
        public void AnUpdateRunsAtMostFiveQueuedRoutesAndTheClosestPointSkipsBlockedOnesWhenOnlyWalkableIsAsked()
        {
            NavMeshPoint open = Point(0, 0, 0, 0, 1, 2, 3), blocked = Point(1, 1, 0, 1, 0), far = Point(2, 3, 0, 0, 0), hole = Point(3, 1, 1, 4, 0);
            var navMesh = new NavMesh(new Dictionary<int, NavMeshPoint> { [10] = open, [11] = blocked, [12] = far, [13] = hole });
            Assert.Equal(3, navMesh.nodeLength);

            Assert.Same(open, navMesh.GetClosestNavPoint(new Vector2(1.1f, 0.1f)));
            Assert.Same(blocked, navMesh.GetClosestNavPoint(new Vector2(1.1f, 0.1f), false));
            Assert.Same(hole, navMesh.GetClosestNavPoint(1f, 0.9f, false));
            Assert.Same(open, navMesh.GetClosestOpenNavPoint(new Vector2(1f, 0.9f), true));

            var found = new List<List<NavMeshPoint>>();
            for (int i = 0; i < 6; i++) navMesh.QueueRoute(found.Add, startNode: open, endNode: open);
            Assert.True(navMesh.Update());
            Assert.Equal(5, found.Count);
            Assert.False(navMesh.Update());
            Assert.Equal(6, found.Count);
            Assert.All(found, path => Assert.Equal(new[] { open }, path));
            Assert.False(navMesh.Update());
            Assert.Equal(6, found.Count);
        }
    }
}
