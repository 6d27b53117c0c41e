using UnityEngine;
using UnityEngine.Events;

public class Skeeball_IO_Hole : MonoBehaviour
{
	[SerializeField]
	private LayerMask triggerMask;

	[SerializeField]
	private CircleCollider2D trigger;

	[SerializeField]
	private int points;

	[SerializeField]
	private UnityEvent action;

	private ContactFilter2D contactFilter;

	private Collider2D[] contacts;

	/// <summary>
	/// Per-hole flag so a ball scores a hole only once.
	/// </summary>
	private bool hasBeenTriggered;

	/// <summary>
	/// Read-only view of the inspector-set score value.
	/// </summary>
	public int Points => points;

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	private void FixedUpdate()
	{
	}
}
