using System;
using System.Collections.Generic;

namespace Schemas
{
    /// <summary>
    /// A pickup a room's piece holds, with the addresses it answers to ("VirtualPickup", "Disabled"...).
    /// </summary>
    [Serializable]
    public class AddressedPickup
    {
        public List<string> addresses = new List<string>();

        public void AddAddress(string address)
        {
            if (!addresses.Contains(address))
                addresses.Add(address);
        }

        public void RemoveAddress(string address) => addresses.Remove(address);
    }

    /// <summary>
    /// A piece of a room: its pickup, if any.
    /// </summary>
    [Serializable]
    public class RoomPiece
    {
        public AddressedPickup pickup;
    }

    /// <summary>
    /// A room of the map: its place, its pieces, and the food put in it (and the room that food came from).
    /// </summary>
    [Serializable]
    public class Room
    {
        /// <summary>The room's name, as the players' current room names it.</summary>
        public string name;
        public int positionIndex;
        public RoomPiece[] currentPieces = new RoomPiece[0];
        public MayanFood foodInRoom;
        public int foodInRoomIndex = -1;

        public int GetPositionIndex() => positionIndex;
    }

    /// <summary>
    /// The map being played: its rooms, by place.
    /// </summary>
    [Serializable]
    public class GameMap
    {
        public Room[] roomsInMap = new Room[0];
    }
}
