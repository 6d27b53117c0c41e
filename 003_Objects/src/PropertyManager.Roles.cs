using System.Collections.Generic;

public static partial class PropertyManager
{
    /// <summary>Whether the room plays the mafia prototype (one identity of each kind at most).</summary>
    public static bool IsMafiaPrototype => Saver.GetInt("mafiaPrototype") == 1;

    /// <summary>
    /// The match's data from the shared sheet, by key: "identities" lists the fowl identities that
    /// may be picked (A assassin, S sniper, Mi mime, Sa saboteur, Sp spy, G granny).
    /// </summary>
    public static readonly Dictionary<string, string> driveData = new Dictionary<string, string>
    {
        { "identities", "A,S,Mi,Sa,Sp,G" }
    };
}
