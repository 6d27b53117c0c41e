/// <summary>
/// The values of ERole that EagletonCleanserHandler.cs, MayanBridgeHandler.cs, PlayerController.cs and others name.
/// </summary>
public enum ERole
{
    Impostor,
    DISCUSSION,
    Chaser,
    NONE,
    Explorer
}
