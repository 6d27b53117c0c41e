/*
 * Round-trips an AIEntityData through Encode and Decode, checking that the type travels as a byte
 * at index 2 and that a two-element array decodes to null.
 */
using GooseGoosePlugin.Engine.AI;
using Xunit;

namespace Tests.TopLevel
{
    public class AIEntityDataTests
    {
        [Fact]
        public void AnEntitySurvivesItsNetworkFormWithItsTypeAsAByteAndAShortMessageGivesNull()
        {
            var type = EAIEntityType.Cow;
            object[] sent = AIEntityData.Encode(new AIEntityData(7, "bot-7", type));
            Assert.IsType<byte>(sent[2]);

            AIEntityData back = AIEntityData.Decode(sent);
            Assert.Equal((7, "bot-7", type), (back.entityNumber, back.uniqueId, back.type));

            Assert.Null(AIEntityData.Decode(new object[] { 7, "bot-7" }));
        }
    }
}
