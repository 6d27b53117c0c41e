/// <summary>The maps of the Bloodhaven game, by the names of their scenes.</summary>
public enum MapNames
{
    None,
    GG2_Bloodhaven,
    GG2_Monument
}

/// <summary>The kind of game: the standard game, Bloodhaven, or the sandbox.</summary>
public enum GameType
{
    Standard,
    BloodHaven,
    Sandbox
}
