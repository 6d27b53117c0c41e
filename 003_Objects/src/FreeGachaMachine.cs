using System;

/// <summary>
/// A claw machine the player may play for free: since when, and until when (epoch seconds, 0 for no end).
/// </summary>
[Serializable]
public class FreeGachaMachine
{
	public string machineKey;

	public long startDate;

	public long endDate;
}
