/*
 * Checks LightsAndShadowsHandler.SetUp on a square collider path. The fill mesh is a quad of four
 * vertices at z -1, spanning 2 to 8 on both axes around the camera at (5, 5). It is built from two
 * triangles, and every vertex takes meshColor with alpha 0.25. The child LineRenderer traces the
 * collider outline as a closed loop in local space, with five positions for the four-point path.
 */
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class LightsAndShadowsHandlerTests
    {
        [Fact]
        public void TheFillIsATranslucentQuadAroundTheCameraAndTheSoftEdgeLoopsTheColliderPath()
        {
            var camera = new GameObject("camera") { tag = "MainCamera" }.AddComponent<Camera>();
            camera.transform.position = new Vector3(5f, 5f, -10f);
            var go = new GameObject("light");
            // Both renderers get a Sprites/Default material so they have a valid shader to draw
            // with.
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default"));
            var mesh = new Mesh();
            go.AddComponent<MeshFilter>().mesh = mesh;
            go.AddComponent<PolygonCollider2D>().SetPath(0, new[] { new Vector2(0f, 0f), new Vector2(0f, 2f), new Vector2(2f, 2f), new Vector2(2f, 0f) });
            var edge = new GameObject("edge").AddComponent<LineRenderer>();
            edge.material = new Material(Shader.Find("Sprites/Default"));
            edge.transform.SetParent(go.transform);
            var lights = go.AddComponent<LightsAndShadowsHandler>();
            lights.meshColor = new Color(0.2f, 0.4f, 0.6f, 1f);
            try
            {
                lights.SetUp();
                // The vertices run lower left, upper left, lower right, upper right, so triangles
                // 0,1,2 and 3,2,1 together cover the quad.
                Assert.Equal(new[] { new Vector3(2f, 2f, -1f), new Vector3(2f, 8f, -1f), new Vector3(8f, 2f, -1f), new Vector3(8f, 8f, -1f) }, mesh.vertices);
                Assert.Equal(new[] { 0, 1, 2, 3, 2, 1 }, mesh.triangles);
                Assert.All(mesh.colors, c => Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 0.25f), c));
                Assert.Equal(5, edge.positionCount);
                Assert.True(edge.loop && !edge.useWorldSpace);
            }
            finally
            {
                Object.DestroyImmediate(camera.gameObject);
                Object.DestroyImmediate(go);
            }
        }
    }
}
