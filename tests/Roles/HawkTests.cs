using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;
using Objects.PlayerRoles.Classic;
using UnityEngine;
using Xunit;

namespace Tests.Roles
{
    public class HawkTests
    {
        [Fact]
        public void ADealtHawkMovesFasterAndIsHeardUntilTheGameEnds()
        {
            using var stage = new RoleStage("hawk-room", 2);
            new GameObject("net").AddComponent<NetGameManager>();
            stage.Game.RunMatch();
            stage.Game.StartMatch();
            stage.DealRoles<Hawk>(RoleType.Hawk, RoleType.Duck, RoleType.Goose);
            Assert.Equal(1.08f, stage.Local.CalmSpeedMultiplier.Value, 3);
            Assert.False(stage.Local.IsSilent);

            // The duck's kill leaves it as many as the others: the ducks win, and the game's end undoes the hawk's hunt.
            stage.Players[1].Player.CmdCheckMurder(stage.Players[2].Player);
            Assert.Equal(RoleType.Duck, stage.Game.Winner);
            Assert.Equal(1f, stage.Local.CalmSpeedMultiplier.Value, 3);
            Assert.True(stage.Local.IsSilent);
            Assert.Empty(stage.Errors);
        }
    }
}
