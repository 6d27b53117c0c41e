/*
 * Shows the fog sprite while the feature is enabled and hides it when disabled; both hooks do
 * nothing when no sprite is assigned.
 */
using UnityEngine;
using Managers.GameManagers;

namespace Handlers.GameHandlers.SpecialBehaviour
{
    public partial class FogMapFeature : MapFeature
    {
        [Header("Fog")]
        [SerializeField]
        SpriteRenderer fogSprite = null;
        
        public override void OnFeatureEnable()
        {
            if (fogSprite == null)
                return;
            
            fogSprite.enabled = true;
        }

        public override void OnFeatureDisable()
        {
            if (fogSprite == null)
                return;

            fogSprite.enabled = false;
        }

        /// <summary>
        /// Replicated state is ignored here; visibility changes only through the enable and disable
        /// hooks.
        /// </summary>
        public override void OnReplication(bool isEnabled)
        {
        }
    }
}
