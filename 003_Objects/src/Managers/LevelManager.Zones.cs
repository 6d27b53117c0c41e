using UnityEngine;

namespace Managers
{
    /// <summary>
    /// What the level's AI entities look for and through: the layers of the things they notice,
    /// the walls that split the level, and the boosters its rabbits hand out.
    /// </summary>
    public partial class LevelManager
    {
        /// <summary>The layers of the things AI entities notice around them.</summary>
        public LayerMask layersOfInterest;

        /// <summary>The layers of the level's walls.</summary>
        public LayerMask wallsLayers;

        /// <summary>The boosters (by name) a rabbit may give.</summary>
        public string[] rabbitBooster = new string[0];

        /// <summary>
        /// Whether one point can be reached from the other: no wall stands between them (when walls
        /// are checked) for the kind of mover measured.
        /// </summary>
        public bool AreCoordinatesLinked(Vector3 from, Vector3 to, bool checkWalls, EMeasureType measureType)
        {
            if (!checkWalls)
                return true;
            return Physics2D.Linecast(from, to, wallsLayers).collider == null;
        }
    }
}
