using UnityEngine;
using UnityEngine.UI;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// An ability (capacity) an entity holds in one of its slots, with the cooldown it starts
    /// with.
    /// </summary>
    public abstract class Capacity
    {
        public float OriginalCooldown = 10f;
    }

    /// <summary>The crow's ability; it sabotages while the crow's sabotage runs.</summary>
    public class CrowCapacity : Capacity
    {
        public bool IsSabotaging() => LocalPlayer.IsSabotaged;
    }

    /// <summary>The possession ability; while it holds, the entity is possessed.</summary>
    public class PossessionCapacity : Capacity
    {
        public bool IsPossessed;
    }

    /// <summary>The local player's kill button on the HUD, made the first time it is asked for.</summary>
    public class KillButtonHandler
    {
        private UICooldownButton button;

        public UICooldownButton UIButton
        {
            get
            {
                if (button != null) return button;
                button = UIButtonFactory.CreateCooldownButton("Kill Button", "Kill", null);
                button.transform.SetParent(UIHandler.Instance.BottomRightLayout, false);
                return button;
            }
        }

        /// <summary>The kill button's picture.</summary>
        public Image KillButtonRenderer => UIButton.GetComponent<Image>();
    }
}
