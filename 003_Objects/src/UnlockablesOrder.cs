using System;
using System.Collections.Generic;
using Objects;

/// <summary>
/// The gacha unlockables in the order the machines offer them; read by place, or found by key.
/// </summary>
[Serializable]
public class UnlockablesOrder
{
	public List<UnlockableInfo> values = new List<UnlockableInfo>();

	public UnlockableInfo this[int index] => index >= 0 && index < this.values.Count ? this.values[index] : null;

	/// <summary>The place of the unlockable with the key; -1 when it is not in the order.</summary>
	public int IndexKey(string key) => this.values.FindIndex(u => u != null && u.key == key);
}
