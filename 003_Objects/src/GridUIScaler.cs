using UnityEngine;

/// <summary>The scaler of a grid slot: which of its handles (sizes) it shows, played by its animator.</summary>
public class GridUIScaler : MonoBehaviour
{
	[SerializeField]
	private Animator animator;

	public int CurrentHandle { get; private set; }

	public void SetHandle(int handle)
	{
		CurrentHandle = handle;
		if (animator != null)
			animator.SetInteger("Handle", handle);
	}
}
