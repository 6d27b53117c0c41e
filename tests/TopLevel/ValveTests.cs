/*
 * Checks a single valve: resetting it off or onto its valid direction, the lever's angle for each
 * direction, and a cooldown of about one and a half seconds between turns.
 */
using UnityEngine;
using Xunit;
using static Tests.Frames;

namespace Tests.TopLevel
{
    public class ValveTests
    {
        [Fact]
        public void AValveStartsOnOrOffItsValidDirectionAndTurnsOneWrappingStepAtMostEveryOneAndAHalfSeconds()
        {
            var lever = new GameObject("lever");
            var valve = new Valve { lever = lever, directions = new bool[4], validDir = 3 };
            try
            {
                valve.Reset(false);
                Assert.NotEqual(3, valve.dir);

                valve.Reset(true);
                Assert.Equal(3, valve.dir);
                // Direction 3 gives 135 degrees and direction 0 gives 0 below, so each step turns
                // the lever 45 degrees.
                Assert.Equal(135f, lever.transform.eulerAngles.z, 2);
                // A turn right after a reset is refused by the cooldown.
                Assert.False(valve.TryTurnValve());

                Wait(1.6f);
                Assert.True(valve.TryTurnValve());
                // With four directions, turning from 3 wraps round to 0.
                Assert.Equal(0, valve.dir);
                Assert.Equal(0f, lever.transform.eulerAngles.z, 2);
                Assert.False(valve.TryTurnValve());
            }
            finally
            {
                Object.DestroyImmediate(lever);
            }
        }
    }
}
