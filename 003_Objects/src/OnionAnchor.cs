using UnityEngine;

/// <summary>
/// The anchor the win screen's layered figures are drawn on; its anchored position gives the figure's scale.
/// </summary>
public class OnionAnchor : MonoBehaviour
{
	public Vector2 anchoredPosition = Vector2.one;
}
