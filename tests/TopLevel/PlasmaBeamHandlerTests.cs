/*
 * Checks the start of PlasmaBeamHandler. The line renderer's first point sits at a fixed mouth
 * offset, and its second reaches across the room in the facing direction. The mouth light turns
 * toward the end position but no more than 60 degrees, and it shows exactly one of its four child
 * sprites, chosen by that angle. Beam builds the handler inactive with its public fields set, and
 * Ends reads the renderer's positions through the private "positions" field.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class PlasmaBeamHandlerTests
    {
        static (PlasmaBeamHandler beam, GameObject[] lights) Beam(bool facingLeft, Vector3 end)
        {
            var go = Frames.Inactive("plasma beam");
            var beam = go.AddComponent<PlasmaBeamHandler>();
            beam.lineRenderer = go.AddComponent<LineRenderer>();
            beam.lineRenderer.positionCount = 2;
            beam.isFacingLeft = facingLeft;
            beam.endPosition = new GameObject("end").transform;
            beam.endPosition.position = end;
            beam.mouthLightAngle = new GameObject("mouth light").transform;
            // The four lights are children of the mouth light, so they turn with it; which of them
            // is active shows the chosen sprite.
            GameObject[] lights = Enumerable.Range(0, 4).Select(i => { var l = new GameObject("light" + i); l.transform.SetParent(beam.mouthLightAngle); return l; }).ToArray();
            go.SetActive(true);
            return (beam, lights);
        }

        static Vector3[] Ends(PlasmaBeamHandler beam) => (Vector3[])Fields.Get(beam.lineRenderer, "positions");

        [Fact]
        public void OnStartTheBeamRunsFromTheMouthAcrossTheRoomAndTheMouthLightTurnsAtMostSixtyDegreesShowingOneSprite()
        {
            var (beam, lights) = Beam(facingLeft: false, end: new Vector3(10f, 20f, 0f));
            try
            {
                EngineLoop.Run(1);
                // Facing right, the beam starts at (-1.8, 1.05) and ends at x 29.2.
                Assert.Equal(new Vector3(-1.8f, 1.05f, 0f), Ends(beam)[0]);
                Assert.Equal(new Vector3(29.2f, 0f, 0f), Ends(beam)[1]);
                // The target is far above and behind: the light turns to its limit and shows its steepest sprite.
                Assert.Equal(Quaternion.Euler(0f, 0f, -60f).eulerAngles.z, beam.mouthLightAngle.rotation.eulerAngles.z, 2);
                Assert.Equal(new[] { false, false, false, true }, lights.Select(l => l.activeSelf));

                beam.isFacingLeft = true;
                // After facing left, the target sits level with the mouth's start, well within the
                // turning limit.
                beam.endPosition.position = new Vector3(-10f, 1.05f, 0f);
                beam.SetBeamPositions();
                // SetBeamPositions recomputes the far end, which now lies at x -26.2, on the left.
                Assert.Equal(new Vector3(-26.2f, 0f, 0f), Ends(beam)[1]);
                Assert.Single(lights, l => l.activeSelf);
            }
            finally
            {
                // The end and mouth-light objects are not parented to the beam, so each is
                // destroyed on its own.
                Object.DestroyImmediate(beam.endPosition.gameObject);
                Object.DestroyImmediate(beam.mouthLightAngle.gameObject);
                Object.DestroyImmediate(beam.gameObject);
            }
        }
    }
}
