using UnityEngine;

namespace Handlers.GameHandlers.SpecialBehaviour
{
    public partial class FogMapFeature
    {
        /// <summary>
        /// Sets the fog as replicated: shown or not, and as thick as the tasks left (all tasks done
        /// clears it).
        /// </summary>
        public void SetState(bool isEnabled, float taskProgress)
        {
            if (fogSprite == null)
                return;

            fogSprite.enabled = isEnabled;
            Color color = fogSprite.color;
            color.a = 1f - Mathf.Clamp01(taskProgress);
            fogSprite.color = color;
        }
    }
}
