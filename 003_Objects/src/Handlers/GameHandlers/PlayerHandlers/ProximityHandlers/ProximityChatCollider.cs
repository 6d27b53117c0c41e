/*
 * Gives a GameObject 2D trigger-stay and trigger-exit handlers with empty bodies, so overlaps
 * cause no effect here.
 */
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers.ProximityHandlers {
    public class ProximityChatCollider : MonoBehaviour {
        #region Unity Callbacks

        private void OnTriggerStay2D(Collider2D other) {
        }

        private void OnTriggerExit2D(Collider2D other) {
        }

        #endregion
    }
}
