using UnityEngine;

/// <summary>
/// Shared constant values: the default padding of a collider clamp.
/// </summary>
public static class Const
{
	public static readonly RectOffset Offset = new RectOffset();
}
