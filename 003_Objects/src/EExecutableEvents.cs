/// <summary>
/// The values of EExecutableEvents that TeleporterMapFeature.cs name.
/// </summary>
public enum EExecutableEvents
{
    TeleportRemote
}
