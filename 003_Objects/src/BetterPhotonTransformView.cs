using UnityEngine;

/// <summary>
/// Follows an entity's networked transform: keeps the position it had at the end of the last
/// frame, which the entity's collision checks cast from. A deactivated view is not followed.
/// </summary>
public class BetterPhotonTransformView : MonoBehaviour
{
	private Vector2 lastPosition;

	public bool Deactivated { get; set; }

	public Vector2 LastPosition => lastPosition;

	private void Awake()
	{
		lastPosition = transform.position;
	}

	private void LateUpdate()
	{
		if (!Deactivated)
			lastPosition = transform.position;
	}
}
