using Assets.Scripts.PooledBehaviours.Players.PlayerSetup;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers
{
    /// <summary>The panel of the body the local player possesses: its trail.</summary>
    public class PossessContextUI : MonoBehaviour
    {
        /// <summary>The possessed body's trail (the local entity's).</summary>
        public PlayerTrail GetTrail() => PlayableEntity.Instance is PlayerController controller ? controller.PlayerSetup.Trail : null;
    }
}
