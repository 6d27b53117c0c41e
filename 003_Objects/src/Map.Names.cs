/// <summary>
/// The names of the maps (their scenes) the game tests for.
/// </summary>
public partial class Map
{
    public const string EmergencyRoomA = "EmergencyRoomA";
    public const string TheRoom = "TheRoom";
}
