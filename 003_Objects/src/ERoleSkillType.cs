/// <summary>
/// The values of ERoleSkillType that HNSSniper.cs, HNSSpotter.cs name.
/// </summary>
public enum ERoleSkillType
{
    investigate,
    scope,
    primaryAction
}
