/*
 * Checks that ParallaxFloorHandler brings the floor's x and y to the main camera's. It eases there
 * over time, then snaps exactly onto the camera once within the snap distance, and jumps straight
 * to the camera in a single frame after a far move. The tuning fields are set while the object is
 * inactive, so they are in place before its enable-time code runs.
 */
using UnityEngine;
using Xunit;
using static Tests.Frames;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class ParallaxFloorHandlerTests
    {
        [Fact]
        public void TheFloorEasesOntoTheCameraSnapsWhenCloseAndJumpsAfterAFarCameraMove()
        {
            var camera = new GameObject("camera") { tag = "MainCamera" }.AddComponent<Camera>();
            camera.transform.position = new Vector3(2f, 0f, -10f);
            var floor = new GameObject("floor").transform;
            var go = new GameObject("parallax");
            go.SetActive(false);
            var parallax = go.AddComponent<ParallaxFloorHandler>();
            Set(parallax, "floor", floor);
            Set(parallax, "effectDistance", 5f);
            Set(parallax, "effectTransitionSpeed", 2f);
            Set(parallax, "effectTransitionSnap", 0.05f);
            go.SetActive(true);
            try
            {
                Wait(0.2f);
                // After 0.2 s at transition speed 2, the floor is partway between its start at 0
                // and the camera's x of 2, not yet snapped.
                Assert.InRange(floor.position.x, 0.1f, 1.9f);
                Wait(3f);
                Assert.Equal(new Vector2(2f, 0f), (Vector2)floor.position);

                // The camera moves 28 in x and 8 in y, far beyond effectDistance 5, so the floor
                // is expected to jump rather than ease.
                camera.transform.position = new Vector3(30f, 8f, -10f);
                EngineLoop.RunFrame();
                Assert.Equal(new Vector2(30f, 8f), (Vector2)floor.position);
            }
            finally
            {
                // The objects are destroyed in finally, so a failing assert leaves no tagged
                // MainCamera for later tests.
                foreach (var obj in new[] { camera.gameObject, floor.gameObject, go }) Object.DestroyImmediate(obj);
            }
        }
    }
}
