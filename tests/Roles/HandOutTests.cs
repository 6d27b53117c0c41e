/*
 * Checks the master's role deal. PickRoles reads the stage's Settings (duck count, neutral count
 * and the RoleSettings list with role points and player caps) and gives each of the six players,
 * the local one plus five others, one role component.
 */
using System.Linq;
using Objects;
using Objects.PlayerRoles;
using UnityEngine;
using Xunit;

namespace Tests.Roles
{
    public class HandOutTests
    {
        [Fact]
        public void TheMasterDealsTheRoomsDucksNeutralsAndRolesAndEveryPlayerHoldsItsRole()
        {
            using var stage = new RoleStage("hand-out", 5);
            var settings = stage.Settings;
            settings.NumberOfDucks = 2;
            settings.NumberOfNeutrals = 2;
            settings.RoleSettings.Add(new RoleSetting { Type = RoleType.Assassin, NumOfRolePointsNeeded = 1 });
            settings.RoleSettings.Add(new RoleSetting { Type = RoleType.Falcon, NumOfRolePointsNeeded = 1 });
            // The Detective's caps of 4 to 8 hold for six players, so it is dealt.
            settings.RoleSettings.Add(new RoleSetting { Type = RoleType.Detective, NumOfRolePointsNeeded = 1, MinPlayersCap = 4, MaxPlayersCap = 8 });
            // Not dealt: too few players for the one, no role points for the other.
            settings.RoleSettings.Add(new RoleSetting { Type = RoleType.Sheriff, NumOfRolePointsNeeded = 1, MinPlayersCap = 10 });
            settings.RoleSettings.Add(new RoleSetting { Type = RoleType.Vigilante });

            stage.Game.PickRoles();

            // Sorting the types by name makes the comparison independent of which seat got which
            // role.
            var dealt = stage.Players.Select(player => player.PlayerRole.RoleType).OrderBy(type => type.ToString());
            // The second neutral seat has no neutral role to deal: it is a goose's.
            Assert.Equal(new[] { RoleType.Assassin, RoleType.Detective, RoleType.Duck, RoleType.Falcon, RoleType.Goose, RoleType.Goose }, dealt);
            foreach (var player in stage.Players)
            {
                // Every dealt role points back to its owner.
                Assert.Same(player, player.PlayerRole.Owner);
                // The role is also the GGDRole component found on the player's own object.
                Assert.Same(player.PlayerRole, player.GetComponent<GGDRole>());
            }
            // PickRoles also marks the roles as confirmed.
            Assert.True(stage.Game.rolesAreConfirmed);
            EngineLoop.RunFrame();
            Assert.Empty(stage.Errors);
        }
    }
}
