/// <summary>
/// Arcade room handler that adds nothing to MallRoomHandler.
/// </summary>
public class ArcadeHandler : MallRoomHandler
{
}
