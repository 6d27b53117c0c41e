using UnityEngine;
using UnityEngine.InputSystem;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class PlayableEntity
    {
        /// <summary>Whether this client's player pressed interact this frame (E, or the gamepad's south button).</summary>
        public bool IsInteractButtonDown() => IsLocal && (Input.GetKeyDown(KeyCode.E) || (Gamepad.current != null && Gamepad.current.buttonSouth.wasPressedThisFrame));
    }
}
