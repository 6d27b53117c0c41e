/// <summary>
/// The values of ECanCastSkillInMap that Snoop.cs name.
/// </summary>
public enum ECanCastSkillInMap
{
    Available
}
