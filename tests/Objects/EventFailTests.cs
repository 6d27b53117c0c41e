/*
 * Checks that EventFail.GetErrorMessageFromKey turns each of the four join-failure keys into its
 * matching message constant, returns any other text unchanged and returns null for null.
 */
using Objects.Shared;
using Xunit;

namespace Tests.Objects
{
    public class EventFailTests
    {
        [Fact]
        public void AKnownJoinFailureKeyGivesItsMessageAndAnyOtherTextIsShownAsItIs()
        {
            Assert.Equal(EventFail.PermaBanned_Ex, EventFail.GetErrorMessageFromKey("FAIL_JOIN_ERROR_PERMA_BAN"));
            Assert.Equal(EventFail.DisabledSpectators_Ex, EventFail.GetErrorMessageFromKey("FAIL_JOIN_ERROR_SPECTATORS_DISABLED"));
            Assert.Equal(EventFail.BlockedPlayer_Ex, EventFail.GetErrorMessageFromKey("FAIL_JOIN_ERROR_BLOCKED_PLAYER"));
            Assert.Equal(EventFail.SuperBanned_Ex, EventFail.GetErrorMessageFromKey("FAIL_JOIN_ERROR_SUPER_BAN"));
            // A string that matches no known key comes back exactly as given.
            Assert.Equal("Room is full", EventFail.GetErrorMessageFromKey("Room is full"));
            Assert.Null(EventFail.GetErrorMessageFromKey(null));
        }
    }
}
