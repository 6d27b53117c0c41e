using System.Collections.Generic;

/// <summary>
/// The player's own ("bring your own") mods loaded into the program, by program name.
/// </summary>
public static class BYOManager
{
    /// <summary>
    /// A loaded mod.
    /// </summary>
    public class BYOMod
    {
        public string name;
    }

    public static readonly Dictionary<string, BYOMod> Mods = new Dictionary<string, BYOMod>();

    /// <summary>The mod loaded into the program of the name, or null.</summary>
    public static BYOMod GetBYOMod(string programName) => programName != null && Mods.TryGetValue(programName, out var mod) ? mod : null;
}
