// Stand-in for Coffee's UIParticle (Coffee.UIExtensions): a plain component that plays and stops the particle
// systems under it; and UIParticleAttractor, which here has no mesh to convert.
using UnityEngine;

namespace Coffee.UIExtensions
{
    public class UIParticle : MonoBehaviour
    {
        private bool playing;

        public bool isPlaying => playing;

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            playing = true;
            foreach (ParticleSystem system in Systems(withChildren)) system.Play(false);
        }

        public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            playing = false;
            foreach (ParticleSystem system in Systems(withChildren)) system.Stop(false, stopBehavior);
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : GetComponents<ParticleSystem>();
        }
    }

    public class UIParticleAttractor : MonoBehaviour
    {
        /// <summary>Removes this component once its conversion is done (there is no mesh to convert here).</summary>
        public void DestroyAfterConversion() { Destroy(this); }
    }
}
