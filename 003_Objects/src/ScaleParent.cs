using UnityEngine;

/// <summary>
/// Marks an object whose children are scaled to fit its target.
/// </summary>
public class ScaleParent : MonoBehaviour
{
	public RectTransform ScaleTarget;
}
