using ExitGames.Client.Photon;

/// <summary>
/// Writes to a Photon property table.
/// </summary>
public static class HashtableExtensions
{
    /// <summary>Sets the key's value, adding the key when the table lacks it.</summary>
    public static void AddOrSet(this Hashtable table, object key, object value) => table[key] = value;
}
