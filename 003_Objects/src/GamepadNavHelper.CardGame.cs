using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Controller navigation over the card game's world buttons, row by row.
/// </summary>
public partial class GamepadNavHelper
{
	/// <summary>The buttons the controller moves over now; null while no navigation is set.</summary>
	public List<SpriteButton> field_current;

	/// <summary>The button the controller is on.</summary>
	public SpriteButton selectedSpriteButton;

	/// <summary>The button to come back to after a panel on top closes.</summary>
	public SpriteButton recoilButton;

	/// <summary>Sets the buttons up for the controller, starting on the first given (or the first of the rows); running the result waits a frame for the buttons to show.</summary>
	public IEnumerator SetupNavigation(List<SpriteButton[]> rows, SpriteButton first = null)
	{
		this.field_current = rows.SelectMany(row => row).Where(button => button != null).ToList();
		this.selectedSpriteButton = first != null ? first : this.field_current.FirstOrDefault();
		return this.CWaitForButtons();
	}

	private IEnumerator CWaitForButtons()
	{
		yield return null;
	}

	/// <summary>Remembers the button the controller is on, to come back to.</summary>
	public void CaptureRecoilButton()
	{
		this.recoilButton = this.selectedSpriteButton;
	}

	public void CancelNavigation()
	{
		this.field_current = null;
		this.selectedSpriteButton = null;
	}
}
