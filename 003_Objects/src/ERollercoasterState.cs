/// <summary>
/// The values of ERollercoasterState that CarnivalEvents.cs name.
/// </summary>
public enum ERollercoasterState
{
    Idle,
    GatheringLevers,
    TakingOff,
    InMotion
}
