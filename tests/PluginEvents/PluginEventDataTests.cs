using PluginEvents;
using Xunit;

namespace Tests.PluginEvents
{
    public class PluginEventDataTests
    {
        [Fact]
        public void EncodedEventDecodesToItsHeaderAndData()
        {
            var sent = new PluginEventData((byte)EEventType.Game, (byte)EGameEvent.KICK_PLAYER_AFK, new object[] { "goose", 7 });

            var received = PluginEventData.Decode(PluginEventData.Encode(sent));

            Assert.Equal(sent.eventCategory, received.eventCategory);
            Assert.Equal((byte)EGameEvent.KICK_PLAYER_AFK, received.eventFunction);
            Assert.Equal(new object[] { "goose", 7 }, received.eventData);
            Assert.False(received.IsEmpty());
        }

        [Fact]
        public void PayloadWithoutWholeHeaderIsNoEvent()
        {
            Assert.Null(PluginEventData.Decode(new object[] { (byte)1 }));
            Assert.Null(PluginEventData.Decode("not an event"));
            Assert.True(PluginEventData.Decode(PluginEventData.Encode(new PluginEventData(1, 2))).IsEmpty());
        }
    }
}
