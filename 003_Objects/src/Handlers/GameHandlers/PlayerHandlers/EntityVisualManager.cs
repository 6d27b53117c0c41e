using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// How a player is shown: the model of its villager state (set on its animator) and the outline
    /// drawn while someone looks at it.
    /// </summary>
    public class EntityVisualManager
    {
        private readonly PlayableEntity entity;

        /// <summary>While on, the player is outlined.</summary>
        public readonly BlockerFlag IsLookingOutline = new BlockerFlag();

        public VillagerState CurrentVillagerState { get; private set; }

        public EntityVisualManager(PlayableEntity entity)
        {
            this.entity = entity;
            IsLookingOutline.Changed += on =>
            {
                if (on)
                    entity.AddPriorityOutline(EGlowPriority.Player);
                else
                    entity.RemovePriorityOutline(EGlowPriority.Player);
            };
        }

        /// <summary>
        /// Shows the model of the state: the animator's VillagerState goes to it (shown) or back to
        /// none; instant skips the transition to it.
        /// </summary>
        public void DisplayModelBasedOnVillagerState(VillagerState state, bool show, bool instant)
        {
            CurrentVillagerState = show ? state : VillagerState.None;
            Animator animator = entity.GetComponentInChildren<Animator>();
            if (animator == null)
                return;
            animator.SetInteger("VillagerState", (int)CurrentVillagerState);
            if (instant)
                animator.Update(0f);
        }
    }
}
