/*
 * Reacts to the map's visual corruption changes. On each game load it subscribes to the map
 * controller's corruption event. When that event fires, it starts an integrity-check coroutine,
 * then either switches the Eagleton root into its corruption modes or, when corruption ends and
 * sound is requested, plays a one-shot clip from Resources. Start hooks the game-load event and
 * OnDestroy unhooks both handlers, so the object must exist before a game load to receive
 * corruption changes.
 */
using System;
using System.Linq;
using Managers.GameManagers;
using Photon.Pun;
using UnityEngine;

namespace Handlers.Eagleton
{
    public class EagletonCorruptionHandler : MonoBehaviour
    {
        private void Start()
        {
            // Only game load is hooked here; the corruption event itself is attached later, in
            // OnGameLoad, once a map controller can exist.
            GameManager.Instance.GameEvents.OnGameLoad += OnGameLoad;
        }

        private void OnDestroy()
        {
            GameManager.Instance.GameEvents.OnGameLoad -= OnGameLoad;
            if (GameManager.Instance.MapController != null)
                GameManager.Instance.MapController.VisualCorruptionChanged -= OnVisualCorruptionChange;
        }

        /// <summary>
        /// The corruption handler is only attached once a MapController exists. Each game load keeps
        /// a single subscription, and it is removed when this object is destroyed.
        /// </summary>
        private void OnGameLoad()
        {
            if (GameManager.Instance.MapController != null)
            {
                GameManager.Instance.MapController.VisualCorruptionChanged -= OnVisualCorruptionChange;
                GameManager.Instance.MapController.VisualCorruptionChanged += OnVisualCorruptionChange;
            }
        }

        private void OnVisualCorruptionChange(bool newCorruptionState, bool playSound)
        {
            // The coroutine runs on this component, so Unity stops it if this object is destroyed
            // or disabled.
            StartCoroutine(GameIntegrityChecker.Instance.JanitorTeleportOverrideCheck(DateTime.Now, 0.2f));
            
            Debug.Log($"Corruption state: {newCorruptionState}");
            // Turning corruption on always updates the root; turning it off plays the clip only
            // when playSound is true and otherwise does nothing beyond the log.
            if (newCorruptionState == true)
            {
                GameManager.Instance.MapController.MapRoot.GetRoot<RootEagleton>().OnSetCorruptionModes();
            }
            else if (playSound == true)
            {
                const string corruptionOFFResourceLocation = "Audio/AmbientEx/EffectHandlers/CorruptionMode/CorruptionOFF";
                
                AudioClip compatibleSFX = Resources.Load<AudioClip>(corruptionOFFResourceLocation);
                
                // The clip goes through the first local-player source whose spatialBlend is 0,
                // meaning fully 2D, and that is not in a duck zone.
                GlobalRoleAudioSourcesHandler.Instance
                    .localPlayerAudioSources.FirstOrDefault(ase => ase.spatialBlend == 0.0f && !ase.isInDuckZone)
                    .PlayOneShot(compatibleSFX);
            }
        }
    }
}
