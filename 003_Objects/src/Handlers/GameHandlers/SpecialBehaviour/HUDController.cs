namespace Handlers.GameHandlers.SpecialBehaviour
{
	/// <summary>
	/// The in-game HUD's panels.
	/// </summary>
	public class HUDController : Singleton<HUDController>
	{
		private EmergencyPanelHandler emergencyPanelHandler;

		/// <summary>The emergency meeting panel of the HUD (found under it the first time).</summary>
		public EmergencyPanelHandler EmergencyPanelHandler =>
			emergencyPanelHandler != null ? emergencyPanelHandler : emergencyPanelHandler = GetComponentInChildren<EmergencyPanelHandler>(true) ?? FindObjectOfType<EmergencyPanelHandler>();
	}
}
