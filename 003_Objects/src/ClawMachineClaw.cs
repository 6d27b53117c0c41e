using System.Collections.Generic;
using Objects;
using UnityEngine;

/// <summary>
/// A claw machine's claw: the prizes it holds (and how many of each), the copy of the prize it
/// carries, its own camera, and the claw shown while it leaves.
/// </summary>
public class ClawMachineClaw : MonoBehaviour
{
	public readonly Dictionary<UnlockableInfo, int> inventory = new Dictionary<UnlockableInfo, int>();

	/// <summary>The copy of the prize the claw carries; none when it carries nothing.</summary>
	public GameObject clone;

	[SerializeField]
	private Camera clawCamera;

	public Transform exitClaw;

	public void DestroyClone()
	{
		if (clone != null)
			Destroy(clone);
		clone = null;
	}

	/// <summary>The claw's camera films (on) or not (off).</summary>
	public void UpdateCameraState(bool on)
	{
		if (clawCamera != null)
			clawCamera.enabled = on;
	}
}
