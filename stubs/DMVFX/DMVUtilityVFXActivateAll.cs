// Stand-in for the DMV VFX asset's "activate all" utility: a component that switches on every effect
// under it, and switches them off again after a delay.
using System.Collections;
using UnityEngine;

namespace DMVFX
{
    public class DMVUtilityVFXActivateAll : MonoBehaviour
    {
        public float unactivateDelay = 0.5f;

        public void Activate()
        {
            StopAllCoroutines();
            SetEffectsActive(true);
        }

        public void UnactivateWithDelay() => StartCoroutine(Unactivate());

        private IEnumerator Unactivate()
        {
            yield return new WaitForSeconds(unactivateDelay);
            SetEffectsActive(false);
        }

        private void SetEffectsActive(bool active)
        {
            foreach (Transform child in transform)
                child.gameObject.SetActive(active);
        }
    }
}
