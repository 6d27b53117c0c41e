using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public partial class GamepadNavigationHelperCollection
{
	/// <summary>The selectables of a row, in order (the row's own target first).</summary>
	public Selectable[] selectables = new Selectable[0];

	public GamepadNavigationHelperCollection()
	{
	}

	/// <summary>The helpers, in one column each.</summary>
	public GamepadNavigationHelperCollection(List<GamepadNavigationHelper> helpers)
	{
		gamepadNavigationHelpers = helpers.ToArray();
		columnLength = gamepadNavigationHelpers.Length;
	}

	/// <summary>A row of the selectables, one column each; their helpers are the collection's helpers.</summary>
	public GamepadNavigationHelperCollection(params Selectable[] rowSelectables)
	{
		selectables = rowSelectables;
		gamepadNavigationHelpers = rowSelectables.Where(s => s != null)
			.Select(s => s.GetComponent<GamepadNavigationHelper>())
			.Where(h => h != null)
			.ToArray();
		columnLength = rowSelectables.Length;
	}
}
