using UnityEngine;

/// <summary>The bin a claw machine drops its prizes in; its door opens and closes (played by its animator).</summary>
public class ClawMachinePrizeBin : MonoBehaviour
{
	[SerializeField]
	private Animator doorAnimator;

	public bool IsDoorOpen { get; private set; }

	public void UpdateDoorState(bool open)
	{
		IsDoorOpen = open;
		if (doorAnimator != null)
			doorAnimator.SetBool("Open", open);
	}
}
