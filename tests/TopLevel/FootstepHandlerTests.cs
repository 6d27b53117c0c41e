/*
 * Checks that the footstep handler becomes the static instance when activated. It also checks that
 * GetRange returns a room's min and max as a two-element array, with [1, 2] for a room not in its
 * list. The finally block clears the static instance so later tests start without it.
 */
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class FootstepHandlerTests
    {
        [Fact]
        public void ARoomsFootstepSoundsComeFromItsRangeAndOtherRoomsUseTheDefault()
        {
            var handler = Frames.Inactive("footsteps").AddComponent<FootstepHandler>();
            Set(handler, "rooms", new[]
            {
                new FootstepRoom { roomName = "Kitchen", minRangeInclusive = 3, maxRangeExclusive = 6 },
                new FootstepRoom { roomName = "Garden", minRangeInclusive = 7, maxRangeExclusive = 9 },
            });
            handler.gameObject.SetActive(true);
            try
            {
                Assert.Same(handler, FootstepHandler.Instance);
                Assert.Equal(new[] { 7, 9 }, FootstepHandler.Instance.GetRange("Garden"));
                Assert.Equal(new[] { 3, 6 }, FootstepHandler.Instance.GetRange("Kitchen"));
                Assert.Equal(new[] { 1, 2 }, FootstepHandler.Instance.GetRange("Hallway"));
            }
            finally
            {
                Object.DestroyImmediate(handler.gameObject);
                FootstepHandler.Instance = null;
            }
        }
    }
}
