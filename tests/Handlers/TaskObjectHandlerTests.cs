/*
 * Checks how TaskObjectHandler chooses among the ProximityPositionHandlers beside it under the
 * shared root, and what it does to a sibling TargetHandler when there are none.
 */
using Handlers.GameHandlers.TaskHandlers;
using UnityEngine;
using Xunit;

namespace Tests.Handlers
{
    public class TaskObjectHandlerTests
    {
        static T Child<T>(Transform parent, Vector3 position) where T : Component
        {
            var part = new GameObject(typeof(T).Name).AddComponent<T>();
            part.transform.SetParent(parent);
            part.transform.position = position;
            return part;
        }

        [Fact]
        public void TheNearestProximityPointIsUsedWithNoneTheGuideGoesBackToTrackingTheObject()
        {
            var root = new GameObject("task").transform;
            var task = Child<TaskObjectHandler>(root, new Vector3(10, 0, 0));
            var guide = Child<TargetHandler>(root, Vector3.zero);
            guide.gameObject.SetActive(false);
            guide.useStaticPosition = true;

            // With no proximity points the result is that fixed large vector, and the guide's
            // static-position flag has been cleared.
            Assert.Equal(Vector3.one * 99999999999.0f, task.GetProximityPosition());
            Assert.False(guide.useStaticPosition);

            Child<ProximityPositionHandler>(root, new Vector3(0, 0, 0));
            Child<ProximityPositionHandler>(root, new Vector3(12, 1, 0));
            Child<ProximityPositionHandler>(root, new Vector3(30, 0, 0));
            // From the task at x 10 the points lie at distances 10, about 2.24 and 20, so the
            // point at (12, 1, 0) wins.
            Assert.Equal(new Vector3(12, 1, 0), task.GetProximityPosition());
        }
    }
}
