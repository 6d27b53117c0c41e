using System;
using System.Collections.Generic;

/// <summary>
/// A map's rooms by name, and the room the local view shows.
/// </summary>
[Serializable]
public partial class Map
{
    public List<string> currentRoomNames = new List<string>();

    public string ActiveRoom { get; private set; }

    public void SetRoom(string room) => ActiveRoom = room;
}
