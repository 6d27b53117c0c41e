namespace Handlers
{
	public partial class CounterSliderSettingValueHandler
	{
		/// <summary>The game settings the counter belongs to.</summary>
		private GameSettingsHandler settingsHandler => GameSettingsHandler.Instance;
	}
}
