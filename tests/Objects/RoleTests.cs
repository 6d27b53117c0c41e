using Objects.PlayerRoles;
using Objects.PlayerRoles.Classic;
using UnityEngine;
using Xunit;

namespace Tests.Objects
{
    public class RoleTests
    {
        [Fact]
        public void ARoleTakesItsTypeFromItsRegistrationAndTheAIAndEmptyRolesNeverWin()
        {
            var player = new GameObject("player");
            GGDRole ai = player.AddComponent<AIRole>();
            GGDRole none = player.AddComponent<None>();

            Assert.Equal(RoleType.AI, ai.RoleType);
            Assert.Equal(RoleType.None, none.RoleType);
            Assert.False(ai.DidWin(RoleType.AI));
            Assert.False(none.DidWin(RoleType.None));
        }
    }
}
