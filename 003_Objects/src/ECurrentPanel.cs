/// <summary>
/// The values of ECurrentPanel that GameplayMapManager.cs name.
/// </summary>
public enum ECurrentPanel
{
    Report,
    Sabotage,
    Voting,
    Cuckoo,
    Hooray,
    General
}
