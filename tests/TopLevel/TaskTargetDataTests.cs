using UnityEngine;
using Utilities;
using Xunit;

namespace Tests.TopLevel
{
    public class TaskTargetDataTests
    {
        [Fact]
        public void AMapWithItsOwnGuideSettingsUsesThemAndAnyOtherMapTheDefaults()
        {
            var data = ScriptableObject.CreateInstance<TaskTargetData>();
            data.mapTaskTargets = new SerializableDictionary<EMap, TaskTargetData.MapTaskTargetData>
            {
                [EMap.Mall] = new TaskTargetData.MapTaskTargetData { pointsToSkip = 3 },
            };
            data.defaultMapTaskTargetData = new TaskTargetData.MapTaskTargetData { pointsToSkip = 1 };

            Assert.Equal(3, data.GetMapTaskTargetData(EMap.Mall).pointsToSkip);
            Assert.Equal(1, data.GetMapTaskTargetData(EMap.Carnival).pointsToSkip);
        }
    }
}
