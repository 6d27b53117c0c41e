namespace InvasionOfMutantDucks_IO;

public enum EEffectType
{
    None,
    ElectricEffect,
    CloudExplosion_S,
    CloudExplosion_M,
    CloudExplosion_L,
    /// <summary>An agent's death explosion (EntityStats.PlayerDefault).</summary>
    EXPLOSION,
    /// <summary>
    /// COUNT must stay last so that its value, 6, equals the number of entries before it, None
    /// included.
    /// </summary>
    COUNT
}
