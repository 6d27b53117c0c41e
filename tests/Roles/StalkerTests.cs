using Assets.Scripts.Objects.PlayerRoles.Classic;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Roles
{
    public class StalkerTests
    {
        static PlayableEntity Target(Stalker stalker) => ((EntityReference)Get(stalker, "target"))?.Entity;

        [Fact]
        public void ADealtStalkersButtonStalksTheColouredPlayerInReachMarkingItUntilTheStalkerComesUpToIt()
        {
            using var stage = new RoleStage("stalker-room", 2);
            var stalker = stage.DealRoles<Stalker>(RoleType.Stalker, RoleType.Goose, RoleType.Goose);
            // The goose takes its colour (id 2, green), as the game gives players their colours.
            stage.Players[1].SpawnedPlayerHandler.ChangeColor(2);
            var stalk = (UICooldownButton)Get(stalker, "button");
            stage.StartRound();

            // No one in reach, then only the goose with no colour: nothing is stalked.
            stage.Place(0, 10, 20);
            RoleStage.Press(stalk);
            stage.Place(0, 10, 1);
            RoleStage.Press(stalk);
            Assert.Null(Target(stalker));

            // The green goose in reach: it is stalked, marked, and named on the spotlight.
            stage.Place(0, 1, 20);
            RoleStage.Press(stalk);
            Assert.Same(stage.Players[1], Target(stalker));
            Assert.True(stage.Players[1].TargetMarker.gameObject.activeSelf);
            EngineLoop.RunFrame();
            Assert.Equal("Target Locked: " + stage.Players[1].name, GameplayManager.Instance.SpotlightText);

            // The stalker comes up to it: the stalk ends.
            stage.Place(0.8f, 1, 20);
            EngineLoop.RunFrame();
            Assert.Null(Target(stalker));
            Assert.Empty(stage.Errors);
        }
    }
}
