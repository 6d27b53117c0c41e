using System;

/// <summary>
/// A flight pass the player keeps: when it ends (epoch seconds) and whether it has ended.
/// </summary>
[Serializable]
public class PlayerFlightPasses
{
    public long endDate;
    public bool ended;
}
