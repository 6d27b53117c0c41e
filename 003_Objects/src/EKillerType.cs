/// <summary>
/// The values of EKillerType that InvasionOfMutantDucks_IO_Projectile.cs name.
/// </summary>
public enum EKillerType
{
    PLAYER
}
