using System;

/// <summary>The player's profile: its experience and rank.</summary>
[Serializable]
public class PlayerProfileData
{
    public int xp;
    public int Rank = 1;
}
