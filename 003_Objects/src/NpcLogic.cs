using UnityEngine;

/// <summary>
/// What the card game's computer players may do.
/// </summary>
public static class NpcLogic
{
	/// <summary>Computer players frame only where an NPC master runs them.</summary>
	public static bool NpcCanFrame() => Object.FindObjectOfType<NpcMaster>() != null;
}
