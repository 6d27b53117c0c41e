using Objects;
using UnityEngine;
using Xunit;

namespace Tests.Objects
{
    public class MorphDataTests
    {
        [Fact]
        public void ARemotePlayerShowsItsTeamAndADisguisedBotShowsTheRoleItWears()
        {
            var remote = new MorphData(EMorphType.RemotePlayer,
                new PlayerDataDTO { userId = "u1", playerName = "Ann", teamId = (int)EGameTeam.Duck });
            Assert.Equal(("u1", "Ann", (int)EGameTeam.Duck), (remote.morphId, remote.nameTag, remote.teamId));
            Assert.Equal(GameVariables.GetTeamColor((int)EGameTeam.Duck), remote.roleNameColor);

            var bot = new MorphData(EMorphType.Bot, new EntityInfo
            {
                playerName = "Bot", playerInfo = new PlayableEntityInfo { teamId = (int)EGameTeam.Goose },
                playerDisguisedName = "<color=#FF0000>Red</color>", playerDisguisedRole = RoleType.DuckCommon_50,
            });
            Assert.Equal("Bot (<color=#FF0000>Red</color>)", bot.nameTag);
            Assert.Equal((GameVariables.DUCK_STAINED, (int)EGameTeam.Duck), (bot.roleNameTag, bot.teamId));

            // Info of another kind than the morph asks for leaves the placeholder name and no team.
            var mismatch = new MorphData(EMorphType.Bot, new PlayerDataDTO { playerName = "Ann" });
            Assert.Equal(("-1", (int)EGameTeam.NotSet, Color.clear), (mismatch.nameTag, mismatch.teamId, mismatch.roleNameColor));
        }
    }
}
