using UnityEngine;

public static partial class MathExtension
{
	/// <summary>The distance between the two points.</summary>
	public static float Distance(this Vector3 position, Vector3 other)
	{
		return Vector3.Distance(position, other);
	}
}
