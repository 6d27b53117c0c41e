using UnityEngine;

/// <summary>
/// Child lookups on transforms.
/// </summary>
public static class TransformChildExtensions
{
	/// <summary>
	/// The direct children, in order.
	/// </summary>
	public static Transform[] GetChildren(this Transform transform)
	{
		var children = new Transform[transform.childCount];
		for (int i = 0; i < children.Length; i++)
			children[i] = transform.GetChild(i);
		return children;
	}
}
