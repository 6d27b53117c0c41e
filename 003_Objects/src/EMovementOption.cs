/// <summary>
/// The values of EMovementOption that Parasite.cs name.
/// </summary>
public enum EMovementOption
{
    Stop
}
