/*
 * Checks TLCTeamScoreHandler.SetTeamCount. Outside the tutorial a count of 3 shows four of the
 * five x marks. With the tutorial flag set on GameLogicManager a count of 4 shows four. Counts of
 * 1 and 5 must destroy the panel by the next frame. The two managers are destroyed in the finally
 * block.
 */
using System.Linq;
using Managers;
using Managers.GameManagers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class TLCTeamScoreHandlerTests
    {
        /// <summary>
        /// Builds a panel whose private xImages holds five hidden marks, returned so the test can
        /// count the active ones.
        /// </summary>
        static TLCTeamScoreHandler Panel(out Image[] marks)
        {
            marks = Enumerable.Range(0, 5).Select(i => new GameObject("x" + i).AddComponent<Image>()).ToArray();
            foreach (var mark in marks) mark.gameObject.SetActive(false);
            var panel = new GameObject("score").AddComponent<TLCTeamScoreHandler>();
            Set(panel, "xImages", marks);
            return panel;
        }

        [Fact]
        public void ATeamCountShowsOneMarkMoreOutsideTheTutorialAndCountsOutOfRangeRemoveThePanel()
        {
            var game = new GameObject("game").AddComponent<GameManager>();
            var logic = new GameObject("logic").AddComponent<GameLogicManager>();
            try
            {
                Panel(out Image[] marks).SetTeamCount(3);
                Assert.Equal(4, marks.Count(m => m.gameObject.activeSelf));

                logic.InTutorial = true;
                Panel(out marks).SetTeamCount(4);
                Assert.Equal(4, marks.Count(m => m.gameObject.activeSelf));

                TLCTeamScoreHandler one = Panel(out _), five = Panel(out _);
                one.SetTeamCount(1);
                five.SetTeamCount(5);
                EngineLoop.RunFrame();
                // A destroyed Unity object compares equal to null, so this checks that both
                // handlers are gone after the frame.
                Assert.True(one == null && five == null);
            }
            finally
            {
                Object.DestroyImmediate(game.gameObject);
                Object.DestroyImmediate(logic.gameObject);
            }
        }
    }
}
