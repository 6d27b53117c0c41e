using UnityEngine;

namespace Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers
{
    /// <summary>The button that starts a sabotage task.</summary>
    public partial class SabotageButtonHandler : MonoBehaviour
    {
        /// <summary>How a sabotage button's cooldown is kept (SabotageButtonData.cooldownType); no value is read yet.</summary>
        public enum CooldownType { }
    }
}
