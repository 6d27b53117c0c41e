using System;

namespace Handlers.GameHandlers.SpecialBehaviour
{
	/// <summary>
	/// The callbacks run when the minimap opens and closes; one of each at a time (a map variant
	/// sets its own).
	/// </summary>
	public static class MapZoomHandler
	{
		public static Action OnMiniMapOpened;

		public static Action OnMiniMapClosed;

		/// <summary>Runs the opened callback; called when the minimap panel opens.</summary>
		public static void MiniMapOpened() => OnMiniMapOpened?.Invoke();

		/// <summary>Runs the closed callback; called when the minimap panel closes.</summary>
		public static void MiniMapClosed() => OnMiniMapClosed?.Invoke();
	}
}
