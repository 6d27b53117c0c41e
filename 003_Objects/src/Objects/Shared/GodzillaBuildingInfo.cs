using UnityEngine;

namespace Objects.Shared
{
    /// <summary>
    /// Building information used by the Godzilla event.
    /// </summary>
    public class GodzillaBuildingInfo
    {
        public GodzillaDestroyedBuildingType[] validDestroyedTypes;
        public GodzillaAttackOrientation[] validAttackOrientations;

        public Vector2 buildingAfterPosition;
        
        public Vector2 buildingBoundsMin;
        public Vector2 buildingBoundsMax;

        /// <summary>
        /// Used to get the task id string for each building.
        /// </summary>
        public string[] taskIds;

        /// <summary>
        /// Returns true if a given 2D position is inside the bounds of the building.
        /// </summary>
        public bool IsInside(Vector2 _position)
        {
            // The comparisons are strict, so points exactly on an edge count as outside, and
            // bounds with min above max contain nothing.
            return _position.x < buildingBoundsMax.x && buildingBoundsMin.x < _position.x && _position.y < buildingBoundsMax.y && buildingBoundsMin.y < _position.y;
        }
    }
}
