/// <summary>
/// The values of EShortcutType that HNSSniper.cs, HNSSpotter.cs name.
/// </summary>
public enum EShortcutType
{
    special2,
    special1,
    none
}
