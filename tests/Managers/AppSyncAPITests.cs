/*
 * Checks the AppSync helper with no token service set up. Publishing and subscribing come back as
 * faulted results instead of throwing, and unsubscribing or de-initializing with nothing open
 * completes. It also checks that a friend channel name is the same whichever side builds it, and
 * that each kind of packet parses only through its own parser.
 */
using System.Threading.Tasks;
using APIs.AppSync;
using Xunit;

namespace Tests.Managers
{
    public class AppSyncAPITests
    {
        [Fact]
        public async Task WithoutTheTokenServiceEveryCallFailsCleanlyAndClosingWithNothingOpenIsFine()
        {
            var packet = AppSyncAPI.GenerateSendChatMessageObject(new ChatMessage { message = "honk" });
            Assert.True((await AppSyncAPI.PublishToChannel("friend/ab", packet)).isFaulted);
            Assert.True((await AppSyncAPI.SubscribeToMultipleChannels(new() { { "friend/ab", _ => { } } })).isFaulted);
            await AppSyncAPI.UnsubscribeFromMultipleChannels();
            AppSyncAPI.DeInitialize();
        }

        [Fact]
        public void AFriendsChannelIsTheSameFromBothSidesAndPacketsRoundTripUnderTheSizeLimit()
        {
            // The part after "player/" and the other id are put in the same order either way, so a
            // with b and b with a both give friend/ab.
            Assert.Equal("friend/ab", "player/a".GetUserChannel("b"));
            Assert.Equal("friend/ab", "player/b".GetUserChannel("a"));

            var chat = new DataPacket { data = AppSyncAPI.GenerateSendChatMessageObject(new ChatMessage { message = "honk", timestamp = 5 }) };
            Assert.Equal("honk", chat.ParseDataPacketToChatMessage().message);
            Assert.Null(chat.ParseDataPacketToUserStatus());
            // A 900-character message pushes the packet over the size limit, so generation returns
            // null instead of a packet.
            Assert.Null(AppSyncAPI.GenerateSendChatMessageObject(new ChatMessage { message = new string('x', 900) }));

            var status = new DataPacket { data = AppSyncAPI.GenerateSendUserStatusObject(new DataPacketStatusObject { status = 2, roomCode = "ABCD" }) };
            Assert.Equal("ABCD", status.ParseDataPacketToUserStatus().roomCode);
            Assert.Null(status.ParseDataPacketToChatMessage());
            var accept = new DataPacket { data = AppSyncAPI.GenerateSendAcceptFriendRequestObject(new AcceptFriendRequest { accepted = true }) };
            Assert.True(accept.ParseDataPacketToAcceptFriendRequest().accepted);
        }
    }
}
