/*
 * Sets the dummy's speedBoosted flag while a collider whose GameObject carries
 * CarnivalSpeedBoostEffect overlaps this trigger, and clears it on exit. The flag is a single
 * bool, so any one exit clears it.
 */
using APIs.DragAndDrop;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers {
    public class DummyTriggerCollider : MonoBehaviour {
        [SerializeField] private AIControllerDummy dummy;

        #region Unity Callbacks

        private void OnTriggerEnter2D(Collider2D other) {
            if (dummy == null) return;
            if (other.gameObject.GetComponent<CarnivalSpeedBoostEffect>() == null) return;
            dummy.speedBoosted = true;
        }
        
        private void OnTriggerExit2D(Collider2D other) {
            if (dummy == null) return;
            if (other.gameObject.GetComponent<CarnivalSpeedBoostEffect>() == null) return;

            dummy.speedBoosted = false;
        }

        #endregion
    }
}
