/*
 * Serializable pair naming the visual effect and the sound effect for one projectile.
 */
using System;

namespace InvasionOfMutantDucks_IO;

[Serializable]
public struct ProjectileConfig
{
    public EEffectType effectType;

    public ESoundEffectType soundEffectType;
}
