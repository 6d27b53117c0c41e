using System;
using Handlers;
using Utilities;
using UnityEngine;
using Handlers.GameHandlers.TaskHandlers;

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

        /// <summary>How the guide line and arrow toward a target are drawn on this map.</summary>
        public float lineCycleTime, lineOpacity, lineSize, arrowSize;
        public bool isLineDynamic;
        public Color color, arrowColor;
        /// <summary>Farther than these from the local player, the arrow fades in; nearer, it fades out.</summary>
        public float arrowMaxVisibilityDistance, playerArrowMaxVisibilityDistance;

        /// <summary>
        /// Where the task's object stands, in the default dimension; the given location when there is no task.
        /// </summary>
        public Vector2 GetTargetTaskLocation(TaskPrefabHandler task, Vector2 location, EMap map, out EMapDimension dimension)
        {
            dimension = EMapDimension.Default;
            return task != null ? (Vector2)task.transform.position : location;
        }
    }

    public SerializableDictionary<EMap, MapTaskTargetData> mapTaskTargets;
    public MapTaskTargetData defaultMapTaskTargetData;

    public MapTaskTargetData GetMapTaskTargetData(EMap map)
    {
        // Maps with no entry use the default settings.
        return mapTaskTargets.ContainsKey(map) ? mapTaskTargets[map] : defaultMapTaskTargetData;
    }
}
