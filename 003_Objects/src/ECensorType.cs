/// <summary>
/// The values of ECensorType that HNSSniper.cs name.
/// </summary>
public enum ECensorType
{
    Sniper
}
