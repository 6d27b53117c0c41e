/*
 * Checks TaskInfo.IsTaskActive with dates set an hour or two either side of the current UTC time
 * in ticks. A task with no dates, or with only a start date, counts as active. A full start-to-end
 * window counts only while it contains the present moment.
 */
using System;
using Xunit;

namespace Tests.TopLevel
{
    public class TaskInfoTests
    {
        [Fact]
        public void AnEventTaskIsActiveOnlyInsideItsWindowAndATaskWithoutAWholeWindowAlways()
        {
            long now = DateTime.UtcNow.Ticks, hour = TimeSpan.TicksPerHour;

            Assert.True(new TaskInfo().IsTaskActive());
            // A start with no end is no window.
            Assert.True(new TaskInfo { eventTaskStartDate = now + hour }.IsTaskActive());
            Assert.True(new TaskInfo { eventTaskStartDate = now - hour, eventTaskEndDate = now + hour }.IsTaskActive());
            // Both edges lie in the past here, and in the future on the next line, so the task
            // must report inactive either way.
            Assert.False(new TaskInfo { eventTaskStartDate = now - 2 * hour, eventTaskEndDate = now - hour }.IsTaskActive());
            Assert.False(new TaskInfo { eventTaskStartDate = now + hour, eventTaskEndDate = now + 2 * hour }.IsTaskActive());
        }
    }
}
