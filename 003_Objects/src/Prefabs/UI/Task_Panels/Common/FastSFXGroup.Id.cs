using System.Linq;

namespace Prefabs.UI.Task_Panels.Common;

public partial class FastSFXGroup
{
	/// <summary>Plays the group's sound at the place given, in the order the group lists them (none out of range).</summary>
	public void PlayFromId(int id)
	{
		if (id < 0 || id >= pairs.Count)
			return;
		var pair = pairs.ElementAt(id);
		Play(pair.Key, pair.Value, 1f);
	}
}
