using UnityEngine;

public partial class ClawMachinePrizeTierHandler
{
	/// <summary>Stops the tier's animations and puts it back as it rests.</summary>
	public void RemoveAnimations()
	{
		foreach (Animator animator in GetComponentsInChildren<Animator>(true))
		{
			animator.Rebind();
			animator.enabled = false;
		}
	}
}
