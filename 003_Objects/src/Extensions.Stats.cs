using System.Collections.Generic;

/// <summary>The local player's stats, counted for the server.</summary>
public static partial class Extensions
{
    public static readonly Dictionary<EStats, int> StatCounts = new Dictionary<EStats, int>();

    /// <summary>Counts one more of the stat.</summary>
    public static void UpdateStatServerRpc(EStats stat) =>
        StatCounts[stat] = (StatCounts.TryGetValue(stat, out int count) ? count : 0) + 1;
}
