/// <summary>
/// The values of ENetworkMsg that DeconTrigger.cs name.
/// </summary>
public enum ENetworkMsg
{
    MSG_PLAYER_QUARANTINED
}
