/// <summary>
/// The values of EObjectFollowTarget that HNSSniper.cs name.
/// </summary>
public enum EObjectFollowTarget
{
    Player,
    Mimic,
    Surprise
}
