/*
 * Checks the Falcon's kill. Pressing the kill button kills the nearest player, whatever their
 * side, then the button cools down and a second press kills nobody. The dead duck, dealt to
 * another seat, has no kill button on this machine.
 */
using Handlers.GameHandlers.PlayerHandlers;
using Objects.PlayerRoles.Classic;
using UnityEngine;
using Xunit;

namespace Tests.Roles
{
    public class NeutralRoleTests
    {
        [Fact]
        public void ADealtFalconKillsWhicheverSideIsNearestAndTheDeadDuckLosesItsButtons()
        {
            using var stage = new RoleStage("neutral-room", 2);
            var falcon = stage.Deal<Falcon>(stage.Local, RoleType.Falcon);
            var duck = stage.Deal<Duck>(stage.Players[1], RoleType.Duck);
            stage.Deal<Goose>(stage.Players[2], RoleType.Goose);
            EngineLoop.RunFrame();
            stage.Game.StartGame();
            EngineLoop.RunFrame();
            // The falcon at x 0 has the duck at 1 and the goose at 1.5, so the duck is the nearest
            // and is the one killed.
            stage.Place(0, 1, 1.5f);

            var kill = (UICooldownButton)falcon.GetKillButton();
            RoleStage.Press(kill);
            Assert.True(stage.Players[1].IsDead);
            // Another machine's duck: its buttons are on its machine, none on this one's HUD.
            Assert.Null(duck.GetKillButton());
            // The kill puts the button into its cooldown, which is why the second press leaves the
            // goose alive.
            Assert.Equal(UICooldownButton.CooldownState.CoolingDown, kill.State);
            RoleStage.Press(kill);
            Assert.False(stage.Players[2].IsDead);
            Assert.Empty(stage.Errors);
        }
    }
}
