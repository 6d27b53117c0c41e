using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// Marks a player's hit box collider: the object others touch the player by.
    /// </summary>
    public class HITBOXData : MonoBehaviour
    {
        /// <summary>The entity the hit box belongs to.</summary>
        public PlayableEntity Entity => GetComponentInParent<PlayableEntity>();
    }
}
