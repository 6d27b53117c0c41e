using UnityEngine;

namespace Handlers
{
    /// <summary>
    /// The sound effects the handlers play: footsteps, the emergency call, corruption beams and the
    /// menu sounds.
    /// </summary>
    public class AudioClipHandler : MonoBehaviour
    {
        public static AudioClipHandler Instance { get; private set; }

        public AudioClip[] FootstepSoundEffects;
        public AudioClip EmergencyCall;
        public AudioClip[] SoundEffectBeams;
        public AudioClip CorruptionSelect;
        public AudioClip applyButtonSound;
        public AudioClip colorMenuOpenSound;
        public AudioClip colorMenuCloseSound;
        public AudioClip optionSelectedPanelSound;

        private void Awake() => Instance = this;
    }
}
