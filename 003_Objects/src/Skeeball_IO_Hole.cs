/*
 * Watches its trigger circle on each physics step. The first time any collider on the trigger mask
 * overlaps it, the hole runs its action once; enabling or disabling the hole re-arms it. Points is
 * read by the panel when a roll ends in this hole.
 */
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

	private bool hasBeenTriggered;

	public int Points => points;

	private void OnEnable()
	{
		hasBeenTriggered = false;
		contacts = new Collider2D[4];
		// Trigger colliders count as well; only a nonzero overlap count matters, so the small
		// buffer is enough.
		contactFilter = new ContactFilter2D { useTriggers = true, useLayerMask = true, layerMask = triggerMask };
	}

	private void OnDisable()
	{
		hasBeenTriggered = false;
	}

	/// <summary>The ball in the hole's trigger scores it, once: its action runs.</summary>
	private void FixedUpdate()
	{
		if (hasBeenTriggered || trigger == null)
			return;
		if (trigger.OverlapCollider(contactFilter, contacts) <= 0)
			return;
		hasBeenTriggered = true;
		action?.Invoke();
	}
}
