/*
 * Trigger component for the area around a player. It stores a flag set from outside through
 * SetUpdateLocalProximities, and on 2D trigger enter and exit it tests whether the other collider
 * has a PlayerController on itself or a parent.
 */
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public class PlayerTriggerCollider : MonoBehaviour
    {
        private bool updateLocalProximities;
        
        public void SetUpdateLocalProximities(bool value) => updateLocalProximities = value;
        
        private void OnTriggerEnter2D(Collider2D other)
        {
            // GetComponentInParent also searches the collider's own object, and a missing
            // component converts to false.
            if (other.GetComponentInParent<PlayerController>())
            {
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (other.GetComponentInParent<PlayerController>())
            {
            }
        }
    }
}
