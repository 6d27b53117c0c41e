using System.Collections.Generic;
using Xunit;

namespace Tests.TopLevel
{
    public class TaskFarmingDataTests
    {
        [Fact]
        public void SerializedCountersReadBackAndAnIncompleteDictionaryIsRefused()
        {
            var sent = new TaskFarmingData { tasksCompleted = 7, timeCompletedSeconds = 95 };
            var received = new TaskFarmingData(sent.Serialize());

            Assert.Equal(7, received.tasksCompleted);
            Assert.Equal(95, received.timeCompletedSeconds);
            Assert.Throws<KeyNotFoundException>(() => new TaskFarmingData(new Dictionary<byte, int>()));
        }
    }
}
