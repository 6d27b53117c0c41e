using System;

/// <summary>A player's statistics of a squad game, as its end screen shows them.</summary>
public partial class TLCPlayerData
{
    public TLCPlayerData()
    {
    }

    public string playerId;
    public int level;
    public string username;
    public int color;
    public string clothesId;
    public string hatId;
    public string eyesId;
    public bool facingRight = true;

    /// <summary>Each pair: what the player did, and what was done to it (kills/killed, revives/downed, ...).</summary>
    public int[] killValues = new int[2];
    public int[] downedValues = new int[2];
    public int[] votingValues = new int[2];
    public int[] ramValues = new int[2];
    public int[] dragValues = new int[2];
    public int[] tasksValues = new int[2];

    /// <summary>The role the player played in effect.</summary>
    public RoleType effectiveRole;
}
