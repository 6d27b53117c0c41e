/*
 * Deals Dine and Dash roles on a RoleStage and drives them through their buttons, placing players
 * by distance from the local player at 0. The duck test checks that a kill takes only the nearest
 * non-duck in reach and then cools down; the morphling test walks the sample, its cooldown, the
 * morph and its expiry in real frame time.
 */
using Handlers.GameHandlers.PlayerHandlers;
using Objects.PlayerRoles.DineAndDash;
using Objects.PlayerRoles.Classic;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Roles
{
    public class DineAndDashTests
    {
        [Fact]
        public void ADealtDineAndDashDuckKillsTheNearestNonDuckInReachThenItsButtonCoolsDown()
        {
            using var stage = new RoleStage("dnd-room", 3);
            var duck = stage.DealRoles<DNDDuck>(RoleType.DNDDuck, RoleType.DNDDuck, RoleType.Goose, RoleType.Goose);
            stage.Game.StartGame();
            var kill = (UICooldownButton)duck.GetKillButton();

            // The fellow duck nearest, the geese out of reach.
            stage.Place(0, 0.5f, 5, 30);
            RoleStage.Press(kill);
            Assert.False(stage.Players[1].IsDead);
            Assert.False(stage.Players[2].IsDead);
            Assert.True(kill.IsReady);

            // The geese at 1 and 1.2 are both in reach: the nearer one dies, and the press right
            // after kills no one because the button is cooling down.
            stage.Place(0, 0.5f, 1, 1.2f);
            RoleStage.Press(kill);
            Assert.True(stage.Players[2].IsDead);
            RoleStage.Press(kill);
            Assert.False(stage.Players[3].IsDead);
            Assert.Empty(stage.Errors);
        }

        [Fact]
        public void ADealtDineAndDashMorphlingSamplesThePlayerInReachThenMorphsIntoItUntilTheMorphRunsOut()
        {
            using var stage = new RoleStage("dnd-morph-room", 1);
            var morphling = stage.DealRoles<DNDMorphling>(RoleType.DNDMorphling, RoleType.Goose);
            var button = (UICooldownButton)Get(morphling, "button");

            // At 10 the goose is out of reach, so nothing is sampled.
            stage.Place(0, 10);
            RoleStage.Press(button);
            Assert.Null(morphling.sampledPlayer);

            stage.Place(0, 1);
            RoleStage.Press(button);
            Assert.Same(stage.Players[1], morphling.sampledPlayer);
            // The sample cools the button down: no morph yet.
            RoleStage.Press(button);
            Assert.False(stage.Local.IsMorphed);

            // After SampleCooldown the same button morphs into the sampled player's role;
            // MorphDuration plus half a second of margin ends the morph and clears the sample.
            Frames.Wait(DNDMorphling.SampleCooldown);
            RoleStage.Press(button);
            Assert.True(stage.Local.IsMorphed);
            Assert.Same(stage.Players[1].PlayerRole, stage.Local.MorphedAs);

            Frames.Wait(DNDMorphling.MorphDuration + 0.5f);
            Assert.False(stage.Local.IsMorphed);
            Assert.Null(morphling.sampledPlayer);
            Assert.Empty(stage.Errors);
        }
    }
}
