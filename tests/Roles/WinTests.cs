/*
 * End-to-end checks of how a match ends. Match builds a stage, adds a NetGameManager and starts a
 * match with no discussion or proceeding time. Eject calls a meeting from the local player, has
 * every living player vote for one target and runs frames until that player is ejected. The tests
 * then read stage.Game.Winner: a Dodo's ejection, a Vulture's eaten bodies, the geese's finished
 * tasks, and a Sheriff's last shot, whose winner list is read from the log.
 */
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.TaskHandlers;
using Objects;
using Managers.GameManagers;
using Objects.PlayerRoles;
using Objects.PlayerRoles.Classic;
using UnityEngine;
using Xunit;

namespace Tests.Roles
{
    /// <summary>The match's end: a neutral's own win (its role is the winner), the geese's win by tasks, and the winners.</summary>
    public class WinTests
    {
        /// <summary>
        /// The caller owns the returned stage and must dispose it; the tests do so with using.
        /// </summary>
        static RoleStage Match(string room, int others, out NetGameManager net)
        {
            var stage = new RoleStage(room, others);
            net = new GameObject("net").AddComponent<NetGameManager>();
            // Zero discussion and proceeding time let a meeting move from voting to ejection
            // within the few frames Eject runs.
            stage.Game.discussionTime = stage.Game.proceedingTime = 0f;
            stage.Game.RunMatch();
            stage.Game.StartMatch();
            return stage;
        }

        static void Eject(RoleStage stage, NetGameManager net, PlayerController voted)
        {
            net.CallEmergencyMeeting(stage.Local.UserID, false);
            EngineLoop.RunFrame();
            Assert.Equal(GameManager.GameState.Voting, stage.Game.gameState);
            // Every living player, the target and the caller included, votes for the same player,
            // so the vote is unanimous.
            foreach (var voter in stage.Players.Where(player => player.IsAlive)) stage.Game.OnPlayerVoteEvent(voter.UserID, voted.UserID);
            // Runs at most five frames and stops as soon as the target has been ejected; the
            // assert below fails if it never is.
            for (int i = 0; i < 5 && stage.Game.LastEjected != voted; i++) EngineLoop.RunFrame();
            Assert.Same(voted, stage.Game.LastEjected);
            // The result shows, then the next round starts or the game ends.
            EngineLoop.RunFrame();
            EngineLoop.RunFrame();
        }

        [Fact]
        public void ADodoVotedOutWinsTheGameAloneWhileAnEjectedGooseEndsNothing()
        {
            using var stage = Match("dodo-room", 4, out var net);
            stage.Deal<Dodo>(stage.Local, RoleType.Dodo);
            stage.Deal<Duck>(stage.Players[1], RoleType.Duck);
            for (int i = 2; i < 5; i++) stage.Deal<Goose>(stage.Players[i], RoleType.Goose);
            EngineLoop.RunFrame();

            Eject(stage, net, stage.Players[2]);
            // A goose's ejection leaves no winner and the game goes on.
            Assert.Equal(RoleType.None, stage.Game.Winner);
            Assert.Equal(GameManager.GameState.InGame, stage.Game.gameState);

            Eject(stage, net, stage.Local);
            // The Dodo's win is recorded both on the game and in the static winningRole on
            // ClassicRole.
            Assert.Equal(RoleType.Dodo, stage.Game.Winner);
            Assert.Equal(RoleType.Dodo, ClassicRole.winningRole);
            Assert.Empty(stage.Errors);
        }

        [Fact]
        public void AVultureEatsOnlyABodyInReachOnceItsButtonIsReadyAndWinsOnceItHasEatenItsBodies()
        {
            using var stage = Match("vulture-room", 3, out var net);
            var vulture = stage.DealRoles<Vulture>(RoleType.Vulture, RoleType.Duck, RoleType.Goose, RoleType.Goose);
            var eat = (UICooldownButton)Fields.Get(vulture, "eatButton");
            // The vulture stands at x 0 with every other player far away, so only bodies laid
            // nearby are in reach.
            stage.Place(0, 20, 30, 40);

            var far = stage.Body(3);
            RoleStage.Press(eat);
            Assert.False(far.IsConsumed());
            // The body at x 3 is out of reach: it stays uneaten and the count stays at zero.
            Assert.Equal(0, vulture.ReturnBodiesEatenCount());

            // Each pass eats one near body and checks the count, then proves the cooldown blocks a
            // second body. That body is destroyed so the next pass cannot eat it, and waiting
            // EatCooldown seconds readies the button again.
            for (int eaten = 1; eaten <= Vulture.BodiesToWin; eaten++)
            {
                var near = stage.Body(0.5f);
                Assert.True(eat.IsReady);
                RoleStage.Press(eat);
                // On failure the message lists the errors the stage recorded.
                Assert.True(near.IsConsumed(), string.Join("\n", stage.Errors));
                Assert.Equal(eaten, vulture.ReturnBodiesEatenCount());
                // While the button cools down, a second body in reach stays.
                var next = stage.Body(0.5f);
                RoleStage.Press(eat);
                Assert.False(next.IsConsumed());
                Object.DestroyImmediate(next.gameObject);
                Frames.Wait(Vulture.EatCooldown);
            }
            // Eating the last body sets no winner by itself.
            Assert.Equal(RoleType.None, stage.Game.Winner);

            // The game's next check (a death) ends it with the Vulture's win.
            stage.Players[1].Player.CmdCheckMurder(stage.Players[2].Player);
            Assert.Equal(RoleType.Vulture, stage.Game.Winner);
            Assert.True(stage.Errors.Count == 0, string.Join("\n\n", stage.Errors));
        }

        [Fact]
        public void TheGeeseWinOnceEveryGooseHasDoneAllItsTasksWhileADuckLives()
        {
            using var stage = Match("tasks-room", 2, out _);
            stage.DealRoles<Duck>(RoleType.Duck, RoleType.Goose, RoleType.Sheriff);
            // The tasks the map hands the geese, one each (the Sheriff, a goose that kills, is one of them).
            GameTask Task(PlayerController goose)
            {
                var task = new GameObject("task").AddComponent<GameTask>();
                task.SetPlayerAuthority(goose);
                goose.gameObject.AddComponent<EntityTaskComponent>().tasks.Add(task);
                return task;
            }
            var first = Task(stage.Players[1]);
            var second = Task(stage.Players[2]);

            // One finished task of two ends nothing.
            first.OnComplete(false);
            stage.Game.OnLocalTaskCompletedEvent(first.taskId);
            Assert.Equal(RoleType.None, stage.Game.Winner);

            second.OnComplete(false);
            // Once the second goose's task is finished too, the geese win while the duck is still
            // alive.
            stage.Game.OnLocalTaskCompletedEvent(second.taskId);
            Assert.Equal(RoleType.Goose, stage.Game.Winner);
            Assert.Empty(stage.Errors);
        }

        [Fact]
        public void TheSheriffThatShootsTheLastDuckWinsWithTheGeeseWhileAFalconLivingWinsWithNoSide()
        {
            using var stage = Match("sheriff-win-room", 3, out _);
            var sheriff = stage.DealRoles<Sheriff>(RoleType.Sheriff, RoleType.Duck, RoleType.Goose, RoleType.Falcon);
            var winners = new List<string>();
            // Keeps only log lines that announce the winners; the handler is removed right after
            // the shot so later logs are not counted.
            void Log(string text, string stack, LogType type) { if (text.StartsWith("[MATCH] The winners: ")) winners.Add(text); }
            Application.logMessageReceived += Log;
            // The sheriff at x 0 has the duck at 1 in reach; the goose at 20 and the falcon at 30
            // are far.
            stage.Place(0, 1, 20, 30);
            var kill = (UICooldownButton)sheriff.GetKillButton();
            // Waiting the button's full cooldown time makes the kill available.
            Frames.Wait(kill.CooldownTime);
            RoleStage.Press(kill);
            Application.logMessageReceived -= Log;
            Assert.Equal(RoleType.Goose, stage.Game.Winner);
            // Exactly one winners line is logged, naming the sheriff and the goose but not the
            // falcon at Players[3].
            Assert.Equal(new[] { $"[MATCH] The winners: {stage.Local.UserID}, {stage.Players[2].UserID}" }, winners);
            // The win screen's check: the local player, the Sheriff, won.
            Assert.True(stage.Game.IsWinningPlayerLocalPlayer());
            Assert.Empty(stage.Errors);
        }
    }
}
