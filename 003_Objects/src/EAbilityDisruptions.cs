/// <summary>
/// The values of EAbilityDisruptions that Sniper.cs name.
/// </summary>
public enum EAbilityDisruptions
{
    Stun
}
