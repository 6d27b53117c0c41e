using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The part of an AI entity players interact with: how its owner triggers it, and what it does
/// each time it acts.
/// </summary>
public class InteractiveAI : MonoBehaviour
{
	/// <summary>How the entity's owner triggers it (the proximity prompt's mode).</summary>
	public int ownerTriggerMode;

	public UnityEvent onAction = new UnityEvent();

	/// <summary>How many times the entity acted.</summary>
	public int ActionCount { get; private set; }

	public void HandleAction()
	{
		this.ActionCount++;
		this.onAction.Invoke();
	}
}
