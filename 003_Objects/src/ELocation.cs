/// <summary>
/// The values of ELocation that EmergencyPanelHandler.cs name; NONE is a room none of them names.
/// </summary>
public enum ELocation
{
    EAGLETON_GRAVEYARD,
    LOBBY,
    EAGLETON_SECURITY_NEST0,
    EAGLETON_SECURITY_NEST1,
    EAGLETON_SECURITY_NEST2,
    EAGLETON_SECURITY_NEST3,
    EAGLETON_SECURITY_NEST4,
    NONE
}
