using Handlers.GameHandlers.PlayerHandlers;
using Objects.PlayerRoles.Classic;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Roles
{
    public class PelicanTests
    {
        [Fact]
        public void ADealtPelicanEatsTheNearestPlayerInReachAsItMovesButNoOneOutOfReachNorBeforeItsFirstCooldownEnds()
        {
            using var stage = new RoleStage("pelican-room", 2);
            var pelican = stage.Deal<Pelican>(stage.Local, RoleType.Pelican);
            stage.Deal<Duck>(stage.Players[1], RoleType.Duck);
            stage.Deal<Goose>(stage.Players[2], RoleType.Goose);
            EngineLoop.RunFrame();
            var eat = (UICooldownButton)Get(pelican, "eatButton");

            // The button's first cooldown runs: nothing is eaten.
            stage.Place(0, 1, 20);
            RoleStage.Press(eat);
            Assert.Equal(0f, stage.Local.transform.position.x);

            // The round starts with the button ready; no one in reach: nothing is eaten.
            stage.Game.StartGame();
            stage.Game.OnRoundStartEvent(true);
            EngineLoop.RunFrame();
            stage.Place(0, 10, 20);
            RoleStage.Press(eat);
            Assert.Equal(0f, stage.Local.transform.position.x);

            // The pelican walks up to the goose: the goose is its target now, and it eats it (moving onto it).
            stage.Place(19, 10, 20);
            Assert.Same(stage.Players[2], stage.Local.PlayerGameComponent.PlayerInteraction.Target);
            RoleStage.Press(eat);
            Assert.Equal(20f, stage.Local.transform.position.x);
            Assert.Empty(stage.Errors);
        }
    }
}
