using System;
using UnityEngine;

/// <summary>
/// A prize pulled from a claw machine: what it is and when it was pulled.
/// </summary>
[Serializable]
public class ClawMachinePrize
{
	public string prizeKey;

	public string type;

	public long pulledAt;

	/// <summary>The prize's picture on the machine's panel.</summary>
	public Sprite prizePanelSprite;
}
