using System;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Godzilla
{
    /// <summary>Plays the clip set for each sound function of the chore panels.</summary>
    public class AudioController : Singleton<AudioController>
    {
        [Serializable]
        private struct FunctionClip
        {
            public MasterAudio.FunctionType type;
            public AudioClip clip;
        }

        [SerializeField] private FunctionClip[] clips = Array.Empty<FunctionClip>();
        [SerializeField] private AudioSource source;

        /// <summary>Plays the function's clip (nothing when no clip is set for it).</summary>
        public static void Play(MasterAudio.FunctionType type)
        {
            if (!HasInstance) return;
            AudioController controller = Instance;
            foreach (FunctionClip entry in controller.clips)
                if (entry.type == type && entry.clip != null)
                {
                    if (controller.source == null)
                        controller.source = controller.GetComponent<AudioSource>() ?? controller.gameObject.AddComponent<AudioSource>();
                    controller.source.PlayOneShot(entry.clip);
                    return;
                }
        }
    }
}
