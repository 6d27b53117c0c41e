using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The player's state for rebinding controls: whether it is in a menu, and the conflicting controls message.
    /// </summary>
    public partial class PlayerController
    {
        /// <summary>Set while the player has a menu open.</summary>
        public bool inMenu;

        /// <summary>Whether the player may be shown a conflicting controls message.</summary>
        public bool canDisplayConflictingMessage = true;

        /// <summary>The conflicting controls message shown now; null when none is.</summary>
        public string conflictingControlsMessage;

        public bool IsInMenu() => inMenu;

        /// <summary>Tells the player the action's control is already bound to the other action.</summary>
        public void DisplayConflictingControlsMessage(string action, string otherAction)
        {
            if (!canDisplayConflictingMessage)
                return;
            conflictingControlsMessage = $"{action} / {otherAction}";
            Debug.Log("Conflicting controls: " + conflictingControlsMessage);
        }
    }
}
