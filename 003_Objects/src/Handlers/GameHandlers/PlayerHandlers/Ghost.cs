using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// Marks a player's object as its ghost: a dead player that still walks the map, and that
    /// can't be killed or chosen as a target.
    /// </summary>
    public class Ghost : MonoBehaviour
    {
        public PlayableEntity Entity => GetComponent<PlayableEntity>();

        /// <summary>Whether the ghost walks the map now.</summary>
        public bool Active => isActiveAndEnabled;
    }
}
