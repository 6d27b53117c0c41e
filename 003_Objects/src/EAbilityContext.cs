/// <summary>
/// The values of EAbilityContext that HNSSniper.cs, HNSSpotter.cs name.
/// </summary>
public enum EAbilityContext
{
    Detect,
    ScopeOn,
    ScopeOff,
    HoarderHuntSniper
}
