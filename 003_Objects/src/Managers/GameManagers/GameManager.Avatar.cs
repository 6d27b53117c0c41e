using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>Where the local player's avatar stands (the camera follows it); null with no local player.</summary>
        public static Transform playerAvatarTransform => PlayableEntity.Instance != null ? PlayableEntity.Instance.transform : null;
    }
}
