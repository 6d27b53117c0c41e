using Xunit;

namespace Tests.TopLevel
{
    public class ScorePackageTests
    {
        [Fact]
        public void EndOfGameScoreIsReadFromItsMessage()
        {
            var currencies = new object[] { "eggs", 12, 3, 1 };
            // base 100, task boost 20, paid boost 0, WTS -30: the total keeps the negative part,
            // the part itself shows 0.
            var data = new object[] { currencies, 1250, 1500, 100, 20, 0, -30, 40, 7, null, true, 2, 900L };

            var score = new ScorePackage(data);

            Assert.Equal(1.25f, score.globalModifier);
            Assert.Equal(90, score.xpGained);
            Assert.Equal(0, score.xpWTS);
            Assert.Equal(40, score.startingMiles);
            Assert.Equal(7, score.earnedMiles);
            Assert.True(score.isShortGame);
            Assert.Equal(900L, score.xpPrevious);
            Assert.Equal(90, score.currencyPackage.xp);
            Assert.Equal(1.5f, score.currencyPackage.globalModifierXP);
            Assert.Equal(12, score.currencyPackage.currencyScores["eggs"].sessionScore);
            Assert.Equal(1, score.currencyPackage.currencyScores["eggs"].bounty);
        }
    }
}
