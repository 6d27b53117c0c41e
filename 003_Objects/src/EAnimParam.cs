/// <summary>
/// The values of EAnimParam that Sniper.cs name.
/// </summary>
public enum EAnimParam
{
    SkillFeedback3p,
    SkillUpFeedback3p,
    SkillDownFeedback3p
}
