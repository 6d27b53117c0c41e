using System.Linq;
using Managers.GameManagers;
using Objects.PlayerRoles.Classic;
using Tests.Roles;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Match
{
    /// <summary>The roles hear the match's meeting: the votes a player received reach its role before the result.</summary>
    public class MeetingHookTests
    {
        [Fact]
        public void ALobbyistVotedOutByFourPlayersGainsTwoVotePointsBeforeItIsEjected()
        {
            using var stage = new RoleStage("meeting-room", 4);
            var net = new GameObject("net").AddComponent<NetGameManager>();
            stage.Game.discussionTime = stage.Game.proceedingTime = 0f;
            stage.Game.RunMatch();
            stage.Game.StartMatch();
            var lobbyist = stage.Deal<Lobbyist>(stage.Local, RoleType.Lobbyist);
            foreach (var other in stage.Players.Skip(1)) stage.Deal<Goose>(other, RoleType.Goose);
            EngineLoop.RunFrame();

            net.CallEmergencyMeeting(stage.Players[1].UserID, false);
            EngineLoop.RunFrame();
            Assert.Equal(GameManager.GameState.Voting, stage.Game.gameState);
            stage.Game.OnPlayerVoteEvent(stage.Local.UserID, "");
            foreach (var other in stage.Players.Skip(1)) stage.Game.OnPlayerVoteEvent(other.UserID, stage.Local.UserID);
            for (int i = 0; i < 5 && stage.Game.LastEjected == null; i++) EngineLoop.RunFrame();

            // Four votes are two points (one a three, rounded up), counted while the Lobbyist was still alive.
            Assert.Equal(stage.Local, stage.Game.LastEjected);
            Assert.Equal(2, (int)Get(lobbyist, "_votesReceived"));
            Assert.Empty(stage.Errors);
        }

        [Fact]
        public void ALobbyistWhoseVotesReachTheTargetOverTwoMeetingsHasItsKillButtonArmed()
        {
            using var stage = new RoleStage("meeting-room", 4);
            var lobbyist = stage.Deal<Lobbyist>(stage.Local, RoleType.Lobbyist);
            EngineLoop.RunFrame();

            // Four votes twice are two points twice: the default target of four.
            lobbyist.OnReceiveVotes(4);
            EngineLoop.RunFrame();
            Assert.False(lobbyist.CheckKillButtonActive());
            lobbyist.OnReceiveVotes(4);
            Assert.True(lobbyist.CheckKillButtonActive());
            Assert.Equal(lobbyist.GetTotalVotesNeeded(), lobbyist.GetKillButtonCount());
            Assert.Empty(stage.Errors);
        }
    }
}
