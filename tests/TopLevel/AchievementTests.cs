/*
 * Checks how AchievementComparer orders achievements and the keyword and name search lists an
 * Achievement builds and keeps after the first read.
 */
using System.Collections.Generic;
using Xunit;

namespace Tests.TopLevel
{
    public class AchievementTests
    {
        [Fact]
        public void ComparerOrdersAchievementsById()
        {
            var list = new List<Achievement>
            {
                new Achievement { id = 7, localGame = false },
                new Achievement { id = 2, localGame = true },
                new Achievement { id = 5, localGame = false },
            };
            list.Sort(new AchievementComparer());
            Assert.Equal(new[] { 2, 5, 7 }, list.ConvertAll(a => a.id));
            // With equal ids and other fields left at their defaults, CompareByProgress returns 0.
            Assert.Equal(0, AchievementComparer.CompareByProgress(list[1], new Achievement { id = 5 }, false));
        }

        [Fact]
        public void SearchTargetsAreTrimmedLowercasedAndCachedFromTheFirstRead()
        {
            var achievement = new Achievement { name = "Fast  Win", keywords = "Fast, Win " };
            Assert.Equal(new[] { "fast", "win" }, achievement.KeywordSearchTargets);
            // The name splits on single spaces, so the double space gives an empty entry between
            // the two words.
            Assert.Equal(new[] { "fast", "", "win" }, achievement.NameSearchTargets);
            achievement.keywords = "other";
            // The list is cached from the first read, so changing keywords afterwards leaves it as
            // it was.
            Assert.Equal(new[] { "fast", "win" }, achievement.KeywordSearchTargets);
            Assert.Null(new Achievement().KeywordSearchTargets);
        }
    }
}
