using UnityEngine;

namespace Assets.Scripts.Managers.GameManagers.Maps.Carnival
{
    /// <summary>
    /// The party overlay drawn over a monster: in party state 1 it flashes in the party material
    /// every partyStep seconds; in state 2 it fades out at the next step and the party ends (state
    /// 0). A mask fade swaps the overlay's material once.
    /// </summary>
    public class MonsterOverlayGenerator : MonoBehaviour
    {
        public int partyState;
        public Material partyMaterial;
        public float partyStep;
        /// <summary>When the current step began (Time.time).</summary>
        public float partyTimer;

        public bool fadeTransformMask;
        public Material fadeTransformMaterial;

        [SerializeField] private Renderer overlay;

        private void Update()
        {
            if (overlay == null)
                return;

            if (fadeTransformMask)
            {
                fadeTransformMask = false;
                overlay.sharedMaterial = fadeTransformMaterial;
            }

            if (partyState == 0 || Time.time - partyTimer < partyStep)
                return;
            partyTimer = Time.time;

            if (partyState == 1)
            {
                overlay.sharedMaterial = partyMaterial;
                overlay.enabled = !overlay.enabled;
            }
            else
            {
                overlay.enabled = false;
                partyState = 0;
            }
        }
    }
}
