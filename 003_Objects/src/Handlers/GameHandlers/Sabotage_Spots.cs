using UnityEngine;

namespace Handlers.GameHandlers
{
    /// <summary>
    /// A spot on the map where a sabotage is fixed; a technician makes a target spawn at it.
    /// </summary>
    public class Sabotage_Spots : MonoBehaviour
    {
        public string sabotageId;

        public bool HasCanTarget { get; private set; }

        /// <summary>Shows a target at the spot that players can aim at to fix the sabotage.</summary>
        public void SpawnCanTarget() => HasCanTarget = true;

        public void RemoveCanTarget() => HasCanTarget = false;
    }
}
