/*
 * Removes this component, not its GameObject, once more than 0.25 s of scaled frame time has
 * passed since it was last enabled.
 */
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers {
    public class ZoomShadowDisabler : MonoBehaviour {
        private float time;
        private float duration = 0.25f;

        private void OnEnable() {
            time = 0;
        }

        private void Update() {
            time += Time.deltaTime;

            if (time > duration) {
                Destroy(this);
            }
        }
    }
}
