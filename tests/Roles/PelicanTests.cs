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
            var pelican = stage.DealRoles<Pelican>(RoleType.Pelican, RoleType.Duck, RoleType.Goose);
            var eat = (UICooldownButton)Get(pelican, "eatButton");

            // The button's first cooldown runs: nothing is eaten.
            stage.Place(0, 1, 20);
            RoleStage.Press(eat);
            Assert.Equal(0f, stage.Local.transform.position.x);

            // The round starts with the button ready; no one in reach: nothing is eaten.
            stage.StartRound();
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
