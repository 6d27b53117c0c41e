using System;
using System.Collections.Generic;

public partial class PlayerData
{
    /// <summary>
    /// The player's flight pass as the menu shows it: its border and whether it is at its last state.
    /// </summary>
    [Serializable]
    public class FlightPassProgress
    {
        public string border;
        public bool isLastState;
    }

    /// <summary>The player's flight pass; null while they have none.</summary>
    public FlightPassProgress FlightPassData;

    /// <summary>The level the player reached in each flight pass, by pass index.</summary>
    public Dictionary<string, int> flightPasses = new Dictionary<string, int>();
}
