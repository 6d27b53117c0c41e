/// <summary>
/// The values of ESoundSFXType that Adventurer.cs, Assassin.cs name.
/// </summary>
public enum ESoundSFXType
{
    Flip,
    Shoot,
    AssassinShoot
}
