/// <summary>
/// The values of EGlowPriority that Detective.cs, Duck.cs, Engineer.cs name.
/// </summary>
public enum EGlowPriority
{
    Investigating,
    Object,
    Task,
    Vent,
    Player,
    Sabotage
}
