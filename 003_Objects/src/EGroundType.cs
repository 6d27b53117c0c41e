/// <summary>
/// The values of EGroundType that BodyHandler.cs name.
/// </summary>
public enum EGroundType
{
    FURNACE,
    DANGER_ZONE
}
