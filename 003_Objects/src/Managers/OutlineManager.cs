using System.Collections.Generic;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The places of the map the announcements name.
    /// </summary>
    public static class Locations
    {
        /// <summary>A place of the map.</summary>
        public class Location
        {
            public Vector3 position;

            public Vector3 Position() => position;
        }

        /// <summary>The announcement's places.</summary>
        public static class Announcement
        {
            /// <summary>The objective announced.</summary>
            public static class Objective
            {
                public static readonly Location Action = new Location();
            }
        }
    }

    /// <summary>
    /// The outlines drawn on the map: the local task's notebook, and outlined places.
    /// </summary>
    public static class OutlineManager
    {
        /// <summary>The wretch's local task (the notebook it outlines).</summary>
        public const string WretchLocalTask = "WretchLocalTask";

        public static string CurrentNotebook;

        public static readonly List<(Vector3 position, Color color)> LocationOutlines = new List<(Vector3, Color)>();

        /// <summary>Whether the task is the one the notebook shows.</summary>
        public static bool IsNotebook(string task) => CurrentNotebook == task;

        public static void CreateLocationOutline(Vector3 position, Color color) => LocationOutlines.Add((position, color));
    }
}
