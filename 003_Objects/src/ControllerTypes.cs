/// <summary>
/// The values of ControllerTypes that TeleporterMapFeature.cs name.
/// </summary>
public enum ControllerTypes
{
    PlayerControls
}
