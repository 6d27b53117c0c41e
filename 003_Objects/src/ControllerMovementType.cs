/// <summary>
/// The values of ControllerMovementType that UnlockSabotage.cs name.
/// </summary>
public enum ControllerMovementType
{
    StickAndButton
}
