/// <summary>
/// The values of EShipLocations that Cuckoo.cs name.
/// </summary>
public enum EShipLocations
{
    Minigame,
    Ship
}
