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

	/// <summary>
	/// Moves to the position at once, so the next frame does not blend from the old one.
	/// </summary>
	public void Teleport(Vector3 position)
	{
		transform.position = position;
		lastPosition = position;
	}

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
