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

        /// <summary>
        /// Sets the gravity of the particle systems under the object's UIParticles: a gravity of
        /// (0, -g) pulls them down with g times the world's gravity.
        /// </summary>
        public static void UISetGravity(this GameObject gameObject, Vector2 gravity)
        {
            foreach (UIParticle particle in Particles(gameObject, true))
                foreach (ParticleSystem system in particle.GetComponentsInChildren<ParticleSystem>(true))
                {
                    ParticleSystem.MainModule main = system.main;
                    main.gravityModifier = -gravity.y;
                }
        }

        private static UIParticle[] Particles(GameObject gameObject, bool withChildren)
        {
            return withChildren ? gameObject.GetComponentsInChildren<UIParticle>(true) : gameObject.GetComponents<UIParticle>();
        }
    }
}
