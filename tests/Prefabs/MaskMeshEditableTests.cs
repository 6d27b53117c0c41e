/*
 * Checks how a mask mesh's pixel square becomes world points. With no main camera the square is
 * centred on the object's position, one unit per side. Once a main camera exists, the points are
 * shifted by the camera's top-left corner.
 */
using System.Collections.Generic;
using MelvoNo.Map;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Prefabs
{
    public class MaskMeshEditableTests
    {
        [Fact]
        public void PixelPointsBecomeUnitsAroundTheirCentreWithYUpMeasuredFromTheMainCamerasTopLeftCorner()
        {
            var go = new GameObject("mask");
            go.transform.localPosition = new Vector3(1, 2, 0);
            var editable = go.AddComponent<MaskMeshEditable>();
            Set(editable, "maskMesh", MaskMesh.Square(7, new Vector2(10, 20)));

            // Without a camera the pivot is the origin: (0,0) px is half a unit left and up of the centre.
            List<Vector2> points = editable.GetWorldPoints();
            Assert.Equal(new[] { new Vector2(0.5f, 2.5f), new Vector2(1.5f, 2.5f), new Vector2(1.5f, 1.5f), new Vector2(0.5f, 1.5f) }, points);

            var camera = new GameObject("camera") { tag = "MainCamera" }.AddComponent<Camera>();
            // The camera is destroyed in finally, so a failing assertion cannot leave a main
            // camera behind for later tests.
            try
            {
                camera.orthographicSize = 4f;
                // A camera at the origin with half-height 4 has its top-left corner at (-4·aspect,
                // 4); the pivot is the mesh offset (10, 20) plus that corner.
                Vector2 pivot = new Vector2(10 - 4f * camera.aspect, 20 + 4f);
                // So the first point is the position (1, 2) minus the pivot, then half a unit left
                // and up.
                Assert.Equal(new Vector2(1, 2) - pivot + new Vector2(-0.5f, 0.5f), editable.GetWorldPoints()[0]);
            }
            finally { Object.DestroyImmediate(camera.gameObject); }
        }
    }
}
