/*
 * Sound effect kinds with None at 0; COUNT, value 3, counts the entries before it, None included.
 */
namespace InvasionOfMutantDucks_IO;

public enum ESoundEffectType
{
    None,
    Shot,
    Explosion8Bit,
    COUNT
}
