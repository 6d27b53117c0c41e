using Handlers.GameHandlers.PlayerHandlers;
using Objects.PlayerRoles.Classic;
using Xunit;

namespace Tests.Roles
{
    public class SoldierTests
    {
        [Fact]
        public void ADealtSoldiersGameStartRunsItsMarkButtonsCooldownAsEveryClassicRolesDoes()
        {
            using var stage = new RoleStage("soldier-room", 1);
            var soldier = stage.DealRoles<Soldier>(RoleType.Soldier, RoleType.Duck);
            Assert.Equal("Bomb", soldier.markButton.txt_electricity.text);

            // The game's start runs the cooldowns: the mark button's is over at once (none set), so it reads ready.
            stage.StartRound();
            Assert.Equal("HANDOFF READY", soldier.markButton.txt_electricity.text);
            Assert.Empty(stage.Errors);
        }
    }
}
