using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>The animation a player's body plays: the state it is in, and the entity it belongs to.</summary>
    public class GlobalAnimation : MonoBehaviour
    {
        /// <summary>The states the body's animation can be in.</summary>
        public enum PlayerState
        {
            None,
            Sliding
        }

        public PlayerState status;

        /// <summary>The entity the body belongs to; null when it belongs to none.</summary>
        public PlayableEntity entityManager => GetComponentInParent<PlayableEntity>();
    }

    /// <summary>The lengths the players' animations play for.</summary>
    public static class GlobalAnimationSetting
    {
        /// <summary>The seconds a slide lasts.</summary>
        public const float SLIDE_TIME_DURATION = 0.4f;
    }
}
