/// <summary>
/// The values of ESkill that HNSOwl.cs name.
/// </summary>
public enum ESkill
{
    HnS_Morph,
    HnS_MoveSpeedUp,
    HnS_Reroll
}
