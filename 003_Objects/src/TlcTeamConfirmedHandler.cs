using System.Collections.Generic;

/// <summary>The TLC teams confirmed for the match: each player's team and name, by player id.</summary>
public static class TlcTeamConfirmedHandler
{
    public static readonly Dictionary<string, (int, string)> TlcTeams = new Dictionary<string, (int, string)>();

    public static void ClearTlcTeams() => TlcTeams.Clear();
}
