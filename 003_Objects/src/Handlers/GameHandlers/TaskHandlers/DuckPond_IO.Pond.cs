using System.Collections;
using UnityEngine;

namespace Handlers.GameHandlers.TaskHandlers
{
    /// <summary>
    /// The pond's sounds and monitor effects, and whether it runs.
    /// </summary>
    public partial class DuckPond_IO
    {
        [Header("Sound")]
        [SerializeField] private Transform soundParent;
        [SerializeField] private AudioSource FishingPondSFXPlayer;
        [SerializeField] private Animator monitorAnimator;

        private AudioManager audioManager => AudioManager.Instance;

        /// <summary>The pond runs (ducks swim) while the panel is open and the task not finished.</summary>
        private bool isWorking => gameObject.activeInHierarchy && !taskFinished;

        /// <summary>The monitor's camera effect: its sound, and its animation eased in.</summary>
        private void MonitorCameraEffect(string soundName)
        {
            audioManager.Play(soundName);
            if (monitorAnimator != null) monitorAnimator.SetTrigger("CameraEffect");
        }

        /// <summary>The monitor's camera effect played at once.</summary>
        private void MonitorCameraEffectInstant(string soundName)
        {
            audioManager.Play(soundName);
            if (monitorAnimator != null) monitorAnimator.SetTrigger("CameraEffectInstant");
        }

        /// <summary>Plays the named effect once on the player at the volume, from the parent's place; ends with the clip.</summary>
        private IEnumerator playSoundFX(string soundName, Transform parent, float volume, AudioSource player)
        {
            var clip = audioManager.GetSfx(soundName);
            if (clip == null || player == null)
                yield break;
            if (parent != null)
                player.transform.position = parent.position;
            player.PlayOneShot(clip, volume);
            yield return new WaitForSeconds(clip.length);
        }
    }
}
