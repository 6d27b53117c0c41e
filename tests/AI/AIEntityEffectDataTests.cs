using GooseGoosePlugin.Engine.AI;
using Xunit;

namespace Tests.AI
{
    public class AIEntityEffectDataTests
    {
        [Fact]
        public void AnEffectSentAsItsCodeDecodesToTheSameEffectAndNoEffectSendsNothing()
        {
            var effect = EAIEffectType.NONE;

            var payload = AIEntityEffectData.Encode(new AIEntityEffectData(effect));
            var received = AIEntityEffectData.Decode(payload);

            Assert.Equal(new object[] { 0 }, payload);
            Assert.Equal(effect, received.effectType);
            Assert.Empty(AIEntityEffectData.Encode(null));
            Assert.Null(AIEntityEffectData.Decode(AIEntityEffectData.Encode(null)));
        }
    }
}
