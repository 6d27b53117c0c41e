using UnityEngine.UI;

/// <summary>The tab as the panel sets it up: its toggle group, its panel, its pass, and whether it is on.</summary>
public partial class BattlePassTabHandler
{
	private ToggleGroup toggleGroup;

	public FlightPass FlightPass => flightPass;

	public bool IsOn => tabHandler.Tab != null && tabHandler.Tab.isOn;

	public bool GetIsOn() => IsOn;

	public void SetToggleGroup(ToggleGroup group) => toggleGroup = group;

	public void SetMaster(BattlePassPanelHandler handler) => panel = handler;

	/// <summary>The tab shows the pass (with the panel and group set before).</summary>
	public void SetData(FlightPass pass) => Initialize(panel, pass, toggleGroup);

	public void SetSelected(bool selected) => SelectTab(selected);

	public void ShowNotification(bool shown) => SetNotificationIconActive(shown);
}
