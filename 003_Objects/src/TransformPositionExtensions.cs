using UnityEngine;

/// <summary>
/// Sets one axis of a transform's local position, keeping the other two.
/// </summary>
public static class TransformPositionExtensions
{
	public static void SetLocalPositionX(this Transform transform, float x)
	{
		var position = transform.localPosition;
		position.x = x;
		transform.localPosition = position;
	}

	public static void SetLocalPositionY(this Transform transform, float y)
	{
		var position = transform.localPosition;
		position.y = y;
		transform.localPosition = position;
	}
}
