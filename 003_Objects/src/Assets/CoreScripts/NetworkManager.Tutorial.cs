using Handlers.GameHandlers.PlayerHandlers;

namespace Assets.CoreScripts
{
	public partial class NetworkManager
	{
		/// <summary>The tutorial's AI player, and the local client's player.</summary>
		public static PlayableEntity playerAI;
		public static PlayableEntity clientPlayer => PlayableEntity.Instance;
	}
}
