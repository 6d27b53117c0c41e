using System;

/// <summary>What the player was last seen with: the mode it had chosen.</summary>
[Serializable]
public class PlayerSnapshotInfo
{
    public EGameMode Gamemode = EGameMode.Classic;
}
