/// <summary>
/// The values of ECheckEvent that TutorialEvents.cs name.
/// </summary>
public enum ECheckEvent
{
    KillTask
}
