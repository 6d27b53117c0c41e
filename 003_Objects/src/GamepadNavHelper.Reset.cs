/// <summary>Starting the navigation over.</summary>
public partial class GamepadNavHelper
{
	/// <summary>Back to the first element of the first tab.</summary>
	public void ResetVariables()
	{
		currentIndex = 0;
		currentTab = 0;
	}
}
