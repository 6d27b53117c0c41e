/// <summary>
/// The values of EControlMode that AIControllerDummy.cs name.
/// </summary>
public enum EControlMode
{
    Player,
    ControlDummy
}
