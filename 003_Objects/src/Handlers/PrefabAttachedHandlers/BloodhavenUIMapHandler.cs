/*
 * Holds the Bloodhaven map panel's extra references: a transform and an animator for the day/night
 * glows, a sprite and color for day and for night pips, and the pip slots themselves. ShowGlowPip
 * wraps one pip image plus its glow object. Its Init sets a sprite and a glow color and leaves the
 * glow hidden until EnableGlow turns it on. The getters hand out the glow transform, the animator
 * and the day and night pip arrays for other code to drive.
 */
using Handlers.GameHandlers;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.PrefabAttachedHandlers
{
    public partial class BloodhavenUIMapHandler : UIMapHandler
    {
        #region Private

        [Separator("Refs", true)]
        [SerializeField] private Transform dayNightGlowsT;
        [SerializeField] private Animator animatedGlow;

        [Space(10)]
        [SerializeField] private Sprite dayPip;
        [SerializeField] private Color dayColorPip;

        [SerializeField] private Sprite nightPip;
        [SerializeField] private Color nightColorPip;

        [Space(10)]
        [SerializeField] private ShowGlowPip[] pips;
        [SerializeField] private ShowGlowPip dayLimitPip;
        [SerializeField] private ShowGlowPip nightLimitPip;
        /// <summary>
        /// Day and night subsets of the pips; they are not serialized, so they stay null until
        /// assigned in code.
        /// </summary>
        private ShowGlowPip[] dayPips;
        private ShowGlowPip[] nightPips;
        
        #endregion

        #region New stuff

        /// <summary>
        /// Serializable so its image and glow references can be set in the Inspector inside the
        /// arrays above.
        /// </summary>
        [System.Serializable] public class ShowGlowPip
        {
            public enum EPipType
            {
                Day,
                Night,
            }
            
            [SerializeField] private Image pipRenderer;
            [SerializeField] private GameObject glowObject;
            [SerializeField] private Image glowRenderer;

            public Transform Anchor => glowObject.transform;

            public void Init(Sprite _sprite, Color _color)
            {
                if(pipRenderer == null)
                    Debug.LogError("Can't do anything without a pip renderer");
                pipRenderer.sprite = _sprite;
                glowRenderer.color = _color;
                glowObject.SetActive(false);            
            }

            /// <summary>
            /// Calls SetActive only when the glow's state actually changes.
            /// </summary>
            public void EnableGlow(bool glow)
            {
                if (glow && !glowObject.activeSelf)
                {
                    glowObject.SetActive(true);
                }
                else if(!glow && glowObject.activeSelf)
                {
                    glowObject.SetActive(false);
                }
            }
        }

        public ShowGlowPip[] GetDayPips() => dayPips;
        public ShowGlowPip[] GetNightPips() => nightPips;

        public Transform GetDayNightGlowsTransform() => dayNightGlowsT;
        #endregion

        #region Animation Events

        public Animator GetAnimatedGlow() => animatedGlow;


        #endregion
    }
}
