/// <summary>Starting and stopping the navigation of a panel that opens and closes.</summary>
public partial class GamepadNavHelper
{
	/// <summary>Takes the panel's selectables and selects the first.</summary>
	public void SetupNavigation() => SetupSelectables(true);

	/// <summary>Navigation starts over from the first element.</summary>
	public void InitializeNavigation()
	{
		currentIndex = 0;
		SetupSelectables(true);
	}

	/// <summary>The panel keeps no selection any more.</summary>
	public void StopNavigation() => SetupSelectables(false);
}
