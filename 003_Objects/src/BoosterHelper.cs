using System;

/// <summary>Reads boosters from the names a level lists them by.</summary>
public static class BoosterHelper
{
	/// <summary>The booster's number in EBoosters; NONE's for a name that is none.</summary>
	public static int ReferentialRef(string _boosterName)
	{
		return Enum.TryParse(_boosterName, true, out EBoosters booster) ? (int)booster : (int)EBoosters.NONE;
	}
}
