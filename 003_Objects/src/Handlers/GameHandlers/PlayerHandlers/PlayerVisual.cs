using UnityEngine;
using UnityEngine.Audio;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>A player's body as it is shown: the animation it plays and the mix its voice goes to.</summary>
    public class PlayerVisual : MonoBehaviour
    {
        public GlobalAnimation animation => GetComponentInChildren<GlobalAnimation>(true);

        /// <summary>The source of the entity's voice: the audio source of the body it is shown by.</summary>
        private AudioSource VoiceSource
        {
            get
            {
                PlayableEntity entity = GetComponentInParent<PlayableEntity>();
                PlayerBody body = entity == null ? null : entity.is3dObject ? entity.Body3D : entity.Body2D;
                return body != null ? body.SampleAudioSource : null;
            }
        }

        /// <summary>
        /// Sends the voice to the mixer group; forceReset sets it again even when it is the group
        /// already.
        /// </summary>
        public void SetAudioMixerGroup(AudioMixerGroup group, bool forceReset = false)
        {
            AudioSource source = VoiceSource;
            if (source == null || (!forceReset && source.outputAudioMixerGroup == group))
                return;
            source.outputAudioMixerGroup = group;
        }
    }
}
