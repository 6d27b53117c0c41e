using System;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// The closing-zone settings of a squad match: the zone's size and shrink step, the blue ring (the next
    /// zone) and whether a given zone is replayed.
    /// </summary>
    [Serializable]
    public class TLCMatchConfig
    {
        /// <summary>Radius of the zone once it first closes in.</summary>
        public float zoneSize = 500f;
        /// <summary>How much the zone's radius drops at each step.</summary>
        public float zoneShrinkRate = 80f;
        /// <summary>Whether the zone rings are used at all.</summary>
        public bool applyRings = true;
        /// <summary>Keeps the next zone's center on the near side of the current one.</summary>
        public bool holdZone;
        /// <summary>Starts the zone at its spawn area's center rather than a random point of it.</summary>
        public bool optimiseRightSideClient;

        /// <summary>A given zone is replayed: the spawn area and blue ring below are used as they are.</summary>
        public bool specificZone;
        public int specificZoneGridPos;

        /// <summary>The next zone's center and radius.</summary>
        public Vector2 blueRingCenter;
        public float blueRingRadius;
    }

    /// <summary>The local player's part in a squad match: a survivor, or the TLC who hunts them.</summary>
    public enum Role
    {
        Survivor,
        TLC
    }
}
