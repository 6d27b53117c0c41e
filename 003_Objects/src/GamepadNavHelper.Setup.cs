/// <summary>The helper's navigation set up per panel (tab): whether each is set up for the gamepad now.</summary>
public partial class GamepadNavHelper
{
	/// <summary>Whether a panel's navigation is set up.</summary>
	[System.Serializable]
	public class SetUpData
	{
		public bool setUp;
	}

	/// <summary>One entry per panel of the helper (the tutorial uses panel 0).</summary>
	public SetUpData[] setUpData = { new SetUpData() };

	/// <summary>Sets the panel's navigation up (taking its selectables and selecting one) or takes it down.</summary>
	public void Setup(int panel, bool enable)
	{
		setUpData[panel].setUp = enable;
		SetupSelectables(enable);
	}
}
