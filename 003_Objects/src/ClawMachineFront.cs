using System;
using UnityEngine;

/// <summary>
/// The sounds of a claw machine's front: its handle being grabbed.
/// </summary>
[Serializable]
public class ClawMachineFront
{
	public AudioClip handleGrabSound;
}
