/*
 * A fifteen-entry arrangement with no 8 in it must fail CheckCriteria. Increment then records an
 * entry in solutions that keeps 0 even after the live array's first slot is changed to 8, so the
 * record is a copy. Contains(8) finds the new 8 and hands back the live solution array itself.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class SolutionGeneratorTests
    {
        [Fact]
        public void AnArrangementWithout8IsRejectedAndARecordedOneIsACopy()
        {
            var generator = new GameObject().AddComponent<SolutionGeneratorTest>();
            var solution = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 9, 10, 11, 12, 13, 14, -1 };
            Fields.Set(generator, "solution", solution);
            generator.solutions = new List<int[]>();

            Assert.False(generator.CheckCriteria());

            generator.Increment();
            // Writing 8 after Increment leaves the recorded entry unchanged only if Increment
            // stored a copy.
            solution[0] = 8;
            Assert.Equal(0, generator.solutions[0][0]);
            Assert.True(generator.Contains(8, out var indexes));
            Assert.Same(solution, indexes);
        }
    }
}
