/*
 * Adds a building-explosion flipbook to the minimap panel. StartBuildingDestroyed looks the
 * building up in specialDestroyedBuildings, hands back its X offset and starts the explosionImage
 * frames from the first one. FixedUpdate advances one frame every six fixed steps. After the last
 * frame it hides all frames and clears MultiExplosionActive on the GodzillaMiniMapHandler. That
 * handler is the base class's minimap, cast in Start, so Start must run before any explosion
 * begins.
 */
using Handlers.GameHandlers.SpecialBehaviour;
using I2.Loc;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

namespace Handlers.PrefabAttachedHandlers
{
    public class GodzillaUIMapHandler : UIMapHandler
    {
        /// <summary>
        /// Frame index that means no frame is shown.
        /// </summary>
        private const int EXPLOSION_BLANK_INDEX = -1;
        /// <summary>
        /// Number of fixed steps each frame stays up.
        /// </summary>
        private const int EXPLOSION_UPDATE_INTERVAL = 6;
        
        // Serialized
        [SerializeField] private GodzillaMiniMapHandler.DestroyedBuilding[] destroyedBuildings;
        [SerializeField] private Image[] explosionImage;
        [SerializeField] private SpecialDestroyedBuilding[] specialDestroyedBuildings;
        
        // Private
        private int currentExplosionBuildingIndex;
        /// <summary>
        /// Current frame; -1 before any explosion has started.
        /// </summary>
        private int explosionSpriteIndex;
        private int explosionUpdateCounter;
        private bool isExplosionActive;
        private bool isMultiExplosion;
        private GodzillaMiniMapHandler godzillaMiniMapHandler;
        
        // Structs
        [System.Serializable]
        public struct SpecialDestroyedBuilding
        {
            /// <summary>
            /// Compared with the buildingIndex passed to StartBuildingDestroyed.
            /// </summary>
            public int  buildingIndex;
            public float explosionXOffset;
        }

        protected override void Start()
        {
            base.Start();
            godzillaMiniMapHandler = (GodzillaMiniMapHandler) miniMapHandlerObj;

            explosionSpriteIndex = -1;
        }

        private void FixedUpdate()
        {
            if (!isExplosionActive)
            {
                return;
            }
            
            explosionUpdateCounter++;

            // With 4 images, the frame advances at steps 6, 12 and 18; at step 24 the index
            // reaches 4, wraps and ends the explosion, so it lasts 4 × 6 = 24 fixed steps.
            if (explosionUpdateCounter >= EXPLOSION_UPDATE_INTERVAL)
            {
                explosionSpriteIndex++;
                
                // reset is computed before the wrap, so it flags the step that ran past the last
                // frame.
                var reset = explosionSpriteIndex >= explosionImage.Length;
                if (explosionSpriteIndex >= explosionImage.Length)
                {
                    explosionSpriteIndex = 0;
                }

                if (isMultiExplosion && reset)
                {
                    isExplosionActive = false;
                    godzillaMiniMapHandler.MultiExplosionActive = false;
                    ToggleExplosionImage(false);
                    return;
                }

                UpdateExplosionSprite(explosionSpriteIndex);
                explosionUpdateCounter = 0;
            }
        }

        /// <summary>
        /// Shows the given frame and hides the one before it; frame 0 hides the last frame, which
        /// comes just before it when the sequence loops.
        /// </summary>
        private void UpdateExplosionSprite(int explosionSpriteIndex)
        {
            explosionImage[explosionSpriteIndex].gameObject.SetActive(true);
            
            if (explosionSpriteIndex == 0)             // only occurs at the last frame of the explosion
            {
                explosionImage[explosionImage.Length - 1].gameObject.SetActive(false);
            }
            else if (explosionSpriteIndex == explosionImage.Length - 1)
            {
                explosionImage[explosionSpriteIndex - 1].gameObject.SetActive(false);
            }
            else
            {
                explosionImage[explosionSpriteIndex - 1].gameObject.SetActive(false);
            }
        }
        
        /// <summary>
        /// A building not in the list leaves the offset at 0 and starts nothing. Every entry is
        /// checked, so if building indices repeat, the last match sets the offset.
        /// </summary>
        public void StartBuildingDestroyed(int buildingIndex, out float explosionXOffset)
        {
            explosionXOffset = 0;

            for (int i = 0; i < specialDestroyedBuildings.Length; i++)
            { 
                if (specialDestroyedBuildings[i].buildingIndex == buildingIndex)
                {
                    explosionXOffset = specialDestroyedBuildings[i].explosionXOffset;
                    ToggleExplosionImage(false);
                    isMultiExplosion = true;
                    explosionSpriteIndex = 0;
                    godzillaMiniMapHandler.MultiExplosionActive = true;
                    
                    // Stores the position in specialDestroyedBuildings, not the building index.
                    currentExplosionBuildingIndex = i;
                    isExplosionActive = true;
                    // Every frame is turned off above and only the starting frame is shown here;
                    // the per-frame hide in UpdateExplosionSprite then keeps just one visible.
                    UpdateExplosionSprite(explosionSpriteIndex);
                }
            }
        }
        
        /// <summary>
        /// Hiding also resets the flipbook state; showing turns on every frame and keeps the state
        /// as it is.
        /// </summary>
        private void ToggleExplosionImage(bool toggle)
        {
            if (!toggle)
            {
                isMultiExplosion = false;
                explosionUpdateCounter = 0;
                explosionSpriteIndex = EXPLOSION_BLANK_INDEX;
            }
              
            for (int i = 0; i < explosionImage.Length; i++)
            {
                explosionImage[i].gameObject.SetActive(toggle);
            }
        }

        public bool IsMultiExplosion() => isMultiExplosion;
    }
}
