using System;
using UnityEngine;

/// <summary>
/// The sounds of a claw machine in play: its music, front, arrow, rails, and the pop at the end.
/// </summary>
[Serializable]
public class ClawMachineSoundSet
{
	public AudioClip clawMachineBG;

	public ClawMachineFront clawMachineFront = new ClawMachineFront();

	public AudioClip arrow;

	public AudioClip rails;

	public AudioClip endPopSound;
}
