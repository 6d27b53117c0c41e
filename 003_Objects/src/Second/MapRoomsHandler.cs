namespace Second
{
    /// <summary>
    /// The map's rooms: whether the map is the spaceship.
    /// </summary>
    public class MapRoomsHandler : Singleton<MapRoomsHandler>
    {
        public bool spaceShipMap;
    }
}
