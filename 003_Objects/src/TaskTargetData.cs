using System;
using Handlers;
using Utilities;

public class TaskTargetData : RaldeTra
{
    [Serializable]
    public struct MapTaskTargetData
    {
        /// <summary>
        /// Distance at which the follower moves on to the next path point.
        /// </summary>
        public float distanceToNextPoint;
        public float distanceToCalculateNewPath;
        /// <summary>
        /// Number of path points passed over when following.
        /// </summary>
        public int pointsToSkip;
    }

    public SerializableDictionary<EMap, MapTaskTargetData> mapTaskTargets;
    public MapTaskTargetData defaultMapTaskTargetData;

    public MapTaskTargetData GetMapTaskTargetData(EMap map)
    {
        // Maps with no entry use the default settings.
        return mapTaskTargets.ContainsKey(map) ? mapTaskTargets[map] : defaultMapTaskTargetData;
    }
}
