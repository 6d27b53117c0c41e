using UnityEngine;

public partial class NewMain
{
    /// <summary>Where a player stands in the adventurers' sacrifice.</summary>
    public enum EPlayerAdventurerSacrifice
    {
        NotAdventurer,
        Adventurer
    }

    /// <summary>The bell shown over the player when sacrificed (its "sacrificed" flag plays it).</summary>
    public Animator sacrificedBell;
}
