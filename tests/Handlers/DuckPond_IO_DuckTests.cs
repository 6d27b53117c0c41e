/*
 * Checks a duck's accessory read-back and its curved move. GetAccessory writes each image's
 * visibility as 1 or 0, so true, false, true reads as 101, and a shorter array leaves the pattern
 * unchanged. Move follows the start, middle and end points over moveDuration and raises
 * OnMoveEnded once, when it arrives. A second Move during the swim neither restarts it nor adds
 * another event.
 */
using Handlers.GameHandlers.TaskHandlers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Handlers
{
    public class DuckPond_IO_DuckTests
    {
        [Fact]
        public void ADuckReadsBackItsAccessoriesAndSwimsItsCurveOnceBeforeReportingTheEnd()
        {
            var go = new GameObject("duck");
            var duck = go.AddComponent<DuckPond_IO_Duck>();
            duck.accessoryImages = new[] { new GameObject("hat").AddComponent<Image>(), new GameObject("bow").AddComponent<Image>(), new GameObject("tie").AddComponent<Image>() };
            try
            {
                duck.SetAccessory(new[] { true, false, true });
                Assert.Equal("101", duck.GetAccessory());
                duck.SetAccessory(new[] { false, false });
                Assert.Equal("101", duck.GetAccessory());

                int ended = 0;
                duck.OnMoveEnded += () => ended++;
                duck.moveDuration = 1f;
                // With start (0, 0), middle (4, 4) and end (8, 0), the halfway point of a
                // quadratic curve is 0.25·start + 0.5·middle + 0.25·end = (4, 2). The range checks
                // after 50 frames match that point.
                duck.SetMovePoint(new Vector3(0, 0, 0), new Vector3(4, 4, 0), new Vector3(8, 0, 0));
                duck.Move();
                EngineLoop.Run(20);
                duck.Move();
                EngineLoop.Run(30);
                Assert.Equal(0, ended);
                Assert.InRange(duck.transform.position.x, 3.8f, 4.2f);
                Assert.InRange(duck.transform.position.y, 1.8f, 2.2f);

                // After 40 more frames, the end event has fired exactly once and x is within 0.4
                // of 8.
                EngineLoop.Run(40);
                Assert.Equal(1, ended);
                Assert.InRange(duck.transform.position.x, 7.6f, 8f);
            }
            finally
            {
                foreach (var image in duck.accessoryImages) Object.DestroyImmediate(image.gameObject);
                Object.DestroyImmediate(go);
            }
        }
    }
}
