using UnityEngine;

namespace Handlers.GameHandlers.SpecialBehaviour
{
    /// <summary>The squad match's next zone (the blue ring) on the minimap.</summary>
    public partial class MiniMapHandler
    {
        [SerializeField] private RectTransform blueRing;
        /// <summary>Minimap units per world unit.</summary>
        [SerializeField] private float ringMapScale = 1f;

        private Vector2 blueRingCenter;
        private float blueRingRadius;

        /// <summary>Where the next zone is and how large.</summary>
        public void SetBlueRing(Vector2 center, float radius)
        {
            blueRingCenter = center;
            blueRingRadius = radius;
        }

        /// <summary>Puts the ring on the minimap at the next zone's place and size.</summary>
        public void UpdateRing()
        {
            if (blueRing == null)
                return;

            blueRing.anchoredPosition = blueRingCenter * ringMapScale;
            blueRing.sizeDelta = Vector2.one * (blueRingRadius * 2f * ringMapScale);
        }

        /// <summary>Shows the zone ring and the map's icons.</summary>
        public void DisplayMapIcons()
        {
            if (blueRing != null && !blueRing.gameObject.activeSelf)
                blueRing.gameObject.SetActive(true);

            if (specialBlipParent != null && !specialBlipParent.gameObject.activeSelf)
                specialBlipParent.gameObject.SetActive(true);
        }
    }
}
