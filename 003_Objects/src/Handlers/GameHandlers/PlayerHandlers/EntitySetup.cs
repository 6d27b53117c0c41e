using Assets.Scripts.PooledBehaviours.Players.PlayerSetup;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>The parts a player is set up with: its trail (to carry and be carried) and its controls.</summary>
    public class EntitySetup
    {
        private readonly PlayerController controller;
        private PlayerTrail trail;

        public EntitySetup(PlayerController controller) => this.controller = controller;

        /// <summary>The player's trail (added to the player the first time it is asked for).</summary>
        public PlayerTrail Trail
        {
            get
            {
                if (trail == null)
                    trail = controller.GetComponentInChildren<PlayerTrail>(true) ?? controller.gameObject.AddComponent<PlayerTrail>();
                return trail;
            }
        }

        /// <summary>The component that drives the player from its input (the controller itself).</summary>
        public Behaviour PlayerControls => controller;
    }
}
