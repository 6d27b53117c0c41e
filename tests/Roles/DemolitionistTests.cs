using Handlers.GameHandlers.PlayerHandlers;
using Objects.PlayerRoles.Classic;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Roles
{
    public class DemolitionistTests
    {
        [Fact]
        public void ADealtDemolitionistsBombButtonAimsAtThePlayerInReachAndWithNoTraitorStacheCoolsDownUnplanted()
        {
            using var stage = new RoleStage("demolitionist-room", 2);
            var demolitionist = stage.DealRoles<Demolitionist>(RoleType.Demolitionist, RoleType.Goose, RoleType.Goose);
            stage.StartRound();
            var bomb = (UICooldownButton)Get(demolitionist, "button");

            // No one in reach: no target, nothing to press.
            stage.Place(0, 10, 20);
            Frames.Wait(0.2f);
            Assert.Null(bomb.TargetTransform);
            Assert.False(bomb.Interactable);

            // The player walks up to a goose: the button aims at it, after the kill cooldown it may be pressed.
            stage.Place(0, 1, 20);
            Frames.Wait(0.2f);
            Assert.Same(stage.Players[1].transform, bomb.TargetTransform);
            Frames.Wait(bomb.CooldownTime);
            Assert.True(bomb.Interactable);
            RoleStage.Press(bomb);
            // No traitor stache to prime it: the bomb is called off and the button cools down.
            Assert.False(bomb.IsReady);
            Assert.Empty(stage.Errors);
        }
    }
}
