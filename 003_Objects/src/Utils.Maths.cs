using UnityEngine;

public static partial class Utils
{
	/// <summary>
	/// Maps a value from one range onto another, held inside the target range: e.g. 12.6 in 0.2..25 onto
	/// 0..1 gives 0.5.
	/// </summary>
	public static float MapClamped(float value, float fromMin, float fromMax, float toMin, float toMax)
	{
		return Mathf.Lerp(toMin, toMax, Mathf.InverseLerp(fromMin, fromMax, value));
	}
}
