/*
 * Projectile kinds; COUNT stays last, so its value 2 equals the number of real kinds.
 */
namespace InvasionOfMutantDucks_IO;

public enum EProjectileType
{
    SimpleRed,
    SimpleGreen,
    COUNT
}
