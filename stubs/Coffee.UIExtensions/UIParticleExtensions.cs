// Stand-in for the UIParticle game-object shortcuts (Coffee.UIParticleExtensions): play or stop the UIParticles
// on an object, and on its children when asked.
using Coffee.UIExtensions;
using UnityEngine;

namespace Coffee.UIParticleExtensions
{
    public static class UIParticleExtensions
    {
        public static void UIParticlePlay(this GameObject gameObject, bool withChildren)
        {
            foreach (UIParticle particle in Particles(gameObject, withChildren)) particle.Play(withChildren);
        }

        public static void UIParticleStop(this GameObject gameObject, bool withChildren)
        {
            foreach (UIParticle particle in Particles(gameObject, withChildren)) particle.Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
        }

        private static UIParticle[] Particles(GameObject gameObject, bool withChildren)
        {
            return withChildren ? gameObject.GetComponentsInChildren<UIParticle>(true) : gameObject.GetComponents<UIParticle>();
        }
    }
}
