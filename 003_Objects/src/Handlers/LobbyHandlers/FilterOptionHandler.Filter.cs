namespace Handlers.LobbyHandlers
{
	public partial class FilterOptionHandler
	{
		/// <summary>Whether the option is on when the filters are reset.</summary>
		public bool isOnByDefault;

		public void SetAsDefault() => toggle.SetIsOnWithoutNotify(isOnByDefault);

		/// <summary>Lets go of the option's listeners when the filter panel is put away.</summary>
		public void Clean() => toggle.onValueChanged.RemoveAllListeners();
	}
}
