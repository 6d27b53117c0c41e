using System;

/// <summary>
/// The free pulls the player has left on a claw machine.
/// </summary>
[Serializable]
public class FreePulls
{
	public int Amount;

	public override string ToString() => this.Amount.ToString();
}
