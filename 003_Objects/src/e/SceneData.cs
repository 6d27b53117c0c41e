using UnityEngine;

namespace e
{
    /// <summary>
    /// The scene's shared data: its audio, that is the effects player and the effect clips the
    /// panels play (task opened, clicked, failed, succeeded).
    /// </summary>
    public class SceneData : MonoBehaviour
    {
        private static SceneData instance;

        /// <summary>The scene's data (made when the scene has none).</summary>
        public static SceneData Instance =>
            instance != null ? instance : instance = FindObjectOfType<SceneData>() ?? new GameObject(nameof(SceneData)).AddComponent<SceneData>();

        public SceneAudio Audio = new SceneAudio();

        private void Awake()
        {
            instance = this;
            Audio.SfxManager.Init(gameObject);
        }

        /// <summary>The scene's audio: the effects player and the effect clips.</summary>
        [System.Serializable]
        public class SceneAudio
        {
            public SfxPlayer SfxManager = new SfxPlayer();
            public EffectClips fx = new EffectClips();
        }

        /// <summary>The effect clips of the task panels.</summary>
        [System.Serializable]
        public class EffectClips
        {
            public AudioClip taskOpen2;
            public AudioClip taskClick7;
            public AudioClip taskError2;
            public AudioClip taskSuccess;
        }

        /// <summary>Plays effect clips on a source of the scene data's object.</summary>
        [System.Serializable]
        public class SfxPlayer
        {
            private AudioSource source;

            public void Init(GameObject owner) => source = owner.GetComponent<AudioSource>() ?? owner.AddComponent<AudioSource>();

            /// <summary>Plays the clip once at the volume given (0 to 1), after the delay in seconds.</summary>
            public void Play(AudioClip clip, float delay = 0f, float volume = 1f)
            {
                if (clip == null) return;
                if (source == null) Init(Instance.gameObject);
                if (delay > 0f)
                    Instance.StartCoroutine(PlayLater(clip, delay, volume));
                else
                    source.PlayOneShot(clip, volume);
            }

            private System.Collections.IEnumerator PlayLater(AudioClip clip, float delay, float volume)
            {
                yield return new WaitForSeconds(delay);
                source.PlayOneShot(clip, volume);
            }
        }
    }
}
