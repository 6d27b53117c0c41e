/// <summary>
/// The values of EPositionID that PickupSpawnManager.cs name.
/// </summary>
public enum EPositionID
{
    MEETING_EMERGENCY_GATE
}
