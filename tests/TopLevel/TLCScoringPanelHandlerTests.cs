/*
 * Checks that TLCScoringPanelHandler routes life, kill and down updates by team number to the
 * child panel at that sibling index, whatever the order of the teams array, which is reversed
 * here. Team 5, which has no panel, must change nothing.
 */
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class TLCScoringPanelHandlerTests
    {
        [Fact]
        public void ScoresGoToTheTeamPanelAtTheGivenPlaceInTheBoardWhateverItsPlaceInTheListAndAnUnknownTeamIsIgnored()
        {
            var board = new GameObject("scoring panel");
            var scoring = board.AddComponent<TLCScoringPanelHandler>();
            TLCTeamScoreHandler Team(string name) { var team = new GameObject(name); team.transform.SetParent(board.transform); return team.AddComponent<TLCTeamScoreHandler>(); }
            TLCTeamScoreHandler first = Team("team 0"), second = Team("team 1");
            scoring.teams = new[] { second, first };

            // Team 1 is the second child but stored first in the array. It takes one life and one
            // down, while team 0 takes two kills.
            scoring.RemoveLifeFromTeam(1);
            scoring.AddKillForTeam(0);
            scoring.AddKillForTeam(0);
            scoring.AddDownForTeam(1);
            scoring.AddKillForTeam(5);
            Assert.Equal((0, 2, 0), (first.livesConsumed, first.killedPlayers, first.downedPlayers));
            Assert.Equal((1, 0, 1), (second.livesConsumed, second.killedPlayers, second.downedPlayers));
        }
    }
}
