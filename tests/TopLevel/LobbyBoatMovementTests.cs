/*
 * Runs LobbyBoatMovement for 240 frames from (4, 2). The boat never leaves x 4. Its height dips to
 * between 1.49 and 1.8 and rises to between 2.2 and 2.51, so it bobs about half a unit around its
 * start, and it tilts by between 3 and about 5 degrees.
 */
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class LobbyBoatMovementTests
    {
        [Fact]
        public void TheLobbyBoatBobsAndRocksAroundWhereItStarted()
        {
            var boat = new GameObject("boat");
            boat.transform.position = new Vector3(4f, 2f, 0f);
            boat.AddComponent<LobbyBoatMovement>();
            try
            {
                float lowest = float.MaxValue, highest = float.MinValue, tilt = 0f;
                for (int i = 0; i < 240; i++)
                {
                    EngineLoop.RunFrame();
                    Assert.Equal(4f, boat.transform.position.x);
                    lowest = Mathf.Min(lowest, boat.transform.position.y);
                    highest = Mathf.Max(highest, boat.transform.position.y);
                    // DeltaAngle maps the 0 to 360 euler z into -180 to 180, so a tilt shown as
                    // 357 counts as 3 degrees.
                    tilt = Mathf.Max(tilt, Mathf.Abs(Mathf.DeltaAngle(0f, boat.transform.eulerAngles.z)));
                }
                Assert.InRange(lowest, 1.49f, 1.8f);
                Assert.InRange(highest, 2.2f, 2.51f);
                Assert.InRange(tilt, 3f, 5.01f);
            }
            finally { Object.DestroyImmediate(boat); }
        }
    }
}
