using UnityEngine;

namespace Systems.SFX_Management
{
    /// <summary>Plays the panels' sound effects once each, on the controller's own source.</summary>
    public class SfxController : Singleton<SfxController>
    {
        private AudioSource source;

        public void PlaySound(AudioClip clip)
        {
            if (clip == null) return;
            if (source == null)
                source = GetComponent<AudioSource>() ?? gameObject.AddComponent<AudioSource>();
            source.PlayOneShot(clip);
        }
    }
}
