using UnityEngine;

/// <summary>An effect's animation on its object (its animator's "Start" trigger).</summary>
public class EffectAnimator : MonoBehaviour
{
	[SerializeField]
	private Animator animator;

	public bool HasStarted { get; private set; }

	public void StartEffectAnim()
	{
		HasStarted = true;
		Animator target = animator != null ? animator : GetComponent<Animator>();
		if (target != null)
			target.SetTrigger("Start");
	}
}
