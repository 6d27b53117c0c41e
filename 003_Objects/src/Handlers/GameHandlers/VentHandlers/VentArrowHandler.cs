/*
 * Each frame checks what lies in front of this arrow's box collider, and when that is a closed
 * door while the local player is in a vent, it fires the door's onTriggered event.
 */
using Assets.Scripts;
using UnityEngine;

namespace Handlers.GameHandlers.VentHandlers
{
    public class VentArrowHandler : MonoBehaviour
    {
        [HideInInspector]
        public VentHandler destinationVent;
        private BoxCollider2D boxCollider;

        private void Start()
        {
            boxCollider = GetComponent<BoxCollider2D>();
        }

        private void Update()
        {
            Collider2D collider = MapUtilities.CheckCollisionInFront(boxCollider, true);
            if (collider != null)
            {
                OpenDoorHandler doorHandler = collider.GetComponent<OpenDoorHandler>();
                // Null-conditional access makes a missing player count as not in a vent, so no
                // door fires.
                if (CachedArrays.LocalPlayer?.PlayerControl?.InVent == true && doorHandler != null && !doorHandler.IsOpen)
                {
                    doorHandler.onTriggered.Invoke();
                }
            }
        }
    }
}
