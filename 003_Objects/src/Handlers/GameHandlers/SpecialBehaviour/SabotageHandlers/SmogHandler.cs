using UnityEngine;

namespace Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers
{
    /// <summary>
    /// The smog over a map: shown while enabled, until its end timer (in seconds) runs out, which
    /// clears it and disables the handler.
    /// </summary>
    public class SmogHandler : MonoBehaviour
    {
        [SerializeField] private GameObject smogEffect;

        private bool isSmogEnabled;
        private float endSmogTimer;

        public bool IsSmogEnabled => isSmogEnabled;
        public float EndSmogTimer => endSmogTimer;

        /// <summary>
        /// Turns the smog on or off; with keepTimer false the end timer starts over.
        /// </summary>
        public void ToggleSmogEnabled(bool isEnabled, bool keepTimer)
        {
            isSmogEnabled = isEnabled;
            if (!keepTimer)
                endSmogTimer = 0f;
            if (smogEffect != null)
                smogEffect.SetActive(isEnabled);
        }

        public void ClearSmogEffect()
        {
            if (smogEffect != null)
                smogEffect.SetActive(false);
        }

        public void SetEndSmogTimer(int time)
        {
            endSmogTimer = time;
        }

        private void Update()
        {
            if (!isSmogEnabled || endSmogTimer <= 0f)
                return;

            endSmogTimer -= Time.deltaTime;
            if (endSmogTimer <= 0f)
            {
                ToggleSmogEnabled(false, false);
                ClearSmogEffect();
                enabled = false;
            }
        }
    }
}
