using System;
using System.Collections.Generic;
using UnityEngine;

namespace Handlers.GameHandlers
{
    /// <summary>Finds the AIs' waypoint paths in the scene.</summary>
    public static class SpawnHandler_AIWaypointPath
    {
        /// <summary>Adds to the list every path in the scene of one of the kinds.</summary>
        public static void GetAllPathsOfTypes(ref List<AIWaypointPath> paths, AIWaypointType[] types)
        {
            foreach (AIWaypointPath path in UnityEngine.Object.FindObjectsOfType<AIWaypointPath>())
                if (Array.IndexOf(types, path.Type) >= 0)
                    paths.Add(path);
        }
    }
}
