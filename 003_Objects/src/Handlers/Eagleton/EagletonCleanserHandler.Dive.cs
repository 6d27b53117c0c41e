using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;

namespace Handlers.Eagleton
{
	public partial class EagletonCleanserHandler
	{
		private readonly HashSet<PlayerController> divingPlayers = new HashSet<PlayerController>();

		/// <summary>Puts the player into the cleanser's pool (diving) or takes them out.</summary>
		public void ToggleSwimHandlerDive(bool dive, PlayerController controller)
		{
			if (controller == null) return;
			if (dive) divingPlayers.Add(controller);
			else divingPlayers.Remove(controller);
		}

		public bool IsDiving(PlayerController controller) => divingPlayers.Contains(controller);
	}
}
