namespace Handlers.GameHandlers.SpecialBehaviour
{
	/// <summary>
	/// The minimap panel's shared parts: the indicator of the local player's place on the map.
	/// </summary>
	public static class MapPanel
	{
		public static MapIndicator PlayerCurrentMapIndicator { get; } = new MapIndicator();

		/// <summary>
		/// A marker on the map; it is shown only while ready, and Initialize puts it back to its
		/// first state (counted in InitializeCount).
		/// </summary>
		public class MapIndicator
		{
			public bool IsReady { get; private set; }

			public int InitializeCount { get; private set; }

			public void SetReady(bool ready) => IsReady = ready;

			public void Initialize()
			{
				InitializeCount++;
			}
		}
	}
}
