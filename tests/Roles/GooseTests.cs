/*
 * Checks the goose-side classic roles and the plain goose, each test on its own RoleStage room.
 * Each test deals roles by RPC, starts a round, lines players up along the x axis, presses role
 * buttons as UI submits, and then asserts on role state and the exceptions the stage logged.
 * Disposing the stage at the end of each test clears the player registries and resets
 * DetectiveSystem, so its investigated list does not carry into the next test.
 */
using System.Linq;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using Objects.PlayerRoles.Classic;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Roles
{
    public class GooseTests
    {
        [Fact]
        public void ADealtDetectiveClearsEveryoneButTheLastKillerOnceARound()
        {
            using var stage = new RoleStage("goose-room", 3);
            var detective = stage.Deal<Detective>(stage.Local, RoleType.Detective);
            var duck = stage.Deal<Duck>(stage.Players[1], RoleType.Duck);
            stage.Deal<Goose>(stage.Players[2], RoleType.Goose);
            stage.Deal<Goose>(stage.Players[3], RoleType.Goose);
            EngineLoop.RunFrame();
            stage.StartRound();
            // The detective stands at 20, the duck at 0 and the geese at 1 and 40, so only the
            // goose at 1 is within the duck's reach.
            stage.Place(20, 0, 1, 40);
            // Another machine's duck kills on its machine (its buttons are not on this one's HUD).
            Assert.True(duck.SetKillTarget());
            duck.DoKillTarget();
            Assert.True(stage.Players[2].IsDead);

            var button = (UICooldownButton)Get(detective, "button");
            RoleStage.Press(button);
            // The investigation takes in both geese, the dead one included, but not the duck that
            // killed; the ids are sorted so the order in which the system adds them does not
            // matter.
            Assert.Equal(new[] { stage.Players[2].UserID, stage.Players[3].UserID }, DetectiveSystem.Investigated.Select(player => player.UserId).OrderBy(id => id));
            Assert.False(button.Interactable);
            // A press on a button that is not interactable does nothing, so the count stays at 2.
            RoleStage.Press(button);
            Assert.Equal(2, DetectiveSystem.Investigated.Count);

            // The next round gives the investigation back.
            stage.Game.OnRoundStopEvent();
            // Stopping a round, starting the next and running a frame is what makes the button
            // pressable again.
            stage.Game.OnRoundStartEvent(false);
            EngineLoop.RunFrame();
            Assert.True(button.Interactable);
            Assert.Empty(stage.Errors);
        }

        [Fact]
        public void AGooseHoldingTheBombHandsItToItsBombTargetOnTouch()
        {
            using var stage = new RoleStage("bomb-room", 1);
            var goose = stage.DealRoles<Goose>(RoleType.Goose, RoleType.Goose);
            stage.StartRound();
            stage.Place(0, 0.3f);
            // The bomb target is set directly, with the goose at 0 and its target at 0.3; the two
            // frames let the player loop act on the touch.
            goose.bombTarget = stage.Players[1];
            EngineLoop.RunFrame();
            EngineLoop.RunFrame();
            Assert.True(stage.Players[1].bombed);
            Assert.Empty(stage.Errors);
        }

        [Fact]
        public void ADealtMediumHoldsASeanceOnceTheRoundStartsWithTheButtonItCopiedFromTheHud()
        {
            using var stage = new RoleStage("medium-room", 2);
            var medium = stage.DealRoles<Medium>(RoleType.Medium, RoleType.Goose, RoleType.Duck);
            var button = (UICooldownButton)Get(medium, "button");
            Assert.False(button.Interactable);

            stage.StartRound();
            RoleStage.Press(button);
            // The seance shows as the game switching to hide-and-seek, and the button then cools
            // down.
            Assert.True(stage.Game.IsHideAndSeek);
            Assert.False(button.Interactable);
            EngineLoop.RunFrame();
            Assert.Empty(stage.Errors);
        }

        [Fact]
        public void ADealtSurvivalistHidesOnABenchUntilTheHideRunsOutThenCoolsDownAndCannotHideInTheOpen()
        {
            using var stage = new RoleStage("survivalist-room", 1);
            var survivalist = stage.DealRoles<Survivalist>(RoleType.Survivalist, RoleType.Duck);
            stage.StartRound();
            var button = (UICooldownButton)Get(survivalist, "hideButton");
            // CurrentAreaType is static, so the finally puts it back for the tests that run after
            // this one.
            try
            {
                MapHandler.CurrentAreaType = Area_Types.Bench;
                RoleStage.Press(button);
                Assert.True(survivalist.IsHidden);
                Assert.True(stage.Local.IsInvisible);
                // The 20.5 s wait outlasts the hide, and the further 20 s below outlasts the
                // cooldown.
                Frames.Wait(20.5f);
                Assert.False(survivalist.IsHidden);
                Assert.False(button.Interactable);

                // Once cooled down, out in the open the click fails.
                Frames.Wait(20f);
                Assert.True(button.Interactable);
                MapHandler.CurrentAreaType = Area_Types.None;
                RoleStage.Press(button);
                Assert.False(survivalist.IsHidden);
                Assert.Empty(stage.Errors);
            }
            finally { MapHandler.CurrentAreaType = default; }
        }

        [Fact]
        public void ADealtGooseIsColouredGreen()
        {
            using var stage = new RoleStage("goose-room", 1);
            var goose = stage.Deal<Goose>(stage.Local, RoleType.Goose);

            Assert.Same(goose, stage.Local.PlayerRole);
            Assert.Equal(Color.green, goose.Color);
            // #00FF00 is the hex form of Color.green.
            Assert.Contains("#00FF00", goose.RoleColoredName);
        }
    }
}
