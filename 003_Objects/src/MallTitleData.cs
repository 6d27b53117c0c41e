using System;
using System.Collections.Generic;

/// <summary>
/// The mall's data for every player: which rooms are open, and the lost and found.
/// </summary>
[Serializable]
public class MallTitleData
{
    /// <summary>Whether each room is open, by location.</summary>
    public Dictionary<Location, bool> Data = new Dictionary<Location, bool>();

    public LostAndFound lostAndFound = new LostAndFound();
}

/// <summary>
/// The mall's data of the player: the lost and found items they picked up.
/// </summary>
[Serializable]
public class MallUserData
{
    public List<string> pickedUpLostAndFound = new List<string>();
}
