using UnityEngine;

/// <summary>The physics step's constants as the entities count ticks with them.</summary>
public static class PhysicalConstants
{
	/// <summary>The number of the fixed step closest to the given fixed time.</summary>
	public static int GetFixedDeltaTimeClosestTo(float fixedTime)
	{
		return Mathf.RoundToInt(fixedTime / Time.fixedDeltaTime);
	}
}
