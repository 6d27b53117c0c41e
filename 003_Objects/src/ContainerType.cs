/// <summary>
/// The values of ContainerType that ControllerBindShower.cs, WorldControllerBindShower.cs name.
/// </summary>
public enum ContainerType
{
    CIRCLE,
    BOX,
    NONE
}
