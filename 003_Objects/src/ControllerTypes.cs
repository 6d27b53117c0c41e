/// <summary>
/// Who controls an entity: the local player's controls, or the network for a remote player.
/// </summary>
public enum ControllerTypes
{
    PlayerControls,
    Remote
}
