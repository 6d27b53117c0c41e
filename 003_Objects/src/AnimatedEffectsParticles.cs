using UnityEngine;
using Utilities;

/// <summary>
/// Plays the animated effects' particles: a copy of the effect's particle prefab plays where the effect happens.
/// </summary>
public class AnimatedEffectsParticles : Singleton<AnimatedEffectsParticles>
{
    public SerializableDictionary<EAnimatedEffect, ParticleSystem> particles = new SerializableDictionary<EAnimatedEffect, ParticleSystem>();

    /// <summary>Plays the effect at the place; the copy goes once it has played.</summary>
    public void PlayParticle(EAnimatedEffect effect, Vector3 position)
    {
        if (!particles.TryGetValue(effect, out var prefab) || prefab == null)
            return;
        ParticleSystem copy = Instantiate(prefab, position, Quaternion.identity);
        copy.Play();
        Destroy(copy.gameObject, copy.main.duration);
    }
}
