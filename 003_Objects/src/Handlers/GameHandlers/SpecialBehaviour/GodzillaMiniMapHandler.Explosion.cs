namespace Handlers.GameHandlers.SpecialBehaviour
{
	public partial class GodzillaMiniMapHandler
	{
		/// <summary>Whether the UI map plays a multi-building explosion (set by GodzillaUIMapHandler).</summary>
		public bool MultiExplosionActive;
	}
}
