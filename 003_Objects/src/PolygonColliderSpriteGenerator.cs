/*
 * Inspector settings that pair a UI image with a 2D polygon collider, plus an alpha cutoff limited
 * to 0–1.
 */
using UnityEngine;
using UnityEngine.UI;

public class PolygonColliderSpriteGenerator : MonoBehaviour
{
	[Separator("UI", true)]
	[SerializeField]
	private Image image;

	[SerializeField]
	private PolygonCollider2D polygonCollider;

	[Separator("Settings", true)]
	[SerializeField]
	[Range(0f, 1f)]
	private float alphaCutoff;

	[SerializeField]
	private double optimizationFactor;
}
