using System;
using System.Collections.Generic;

/// <summary>
/// The player's data on the game's cloud server: the ads counted there, and the offers accepted
/// and refreshed through it. There is no cloud server here, so every request fails.
/// </summary>
public class CloudPlayerData
{
	/// <summary>An item of the player's cloud inventory, and how many the player has.</summary>
	public class PlayerInventory
	{
		public string itemId;
		public int amount;
	}

	public int AdCount => OfflineCloudPlayerDataHandler.AdCount;

	/// <summary>Asks the server to accept the offer; the answer tells whether it did.</summary>
	public void AcceptOffer(string offerKey, Action<bool> onDone) => onDone?.Invoke(false);

	/// <summary>Asks the server for new mystery offers; the answer tells whether it gave them.</summary>
	public void RefreshMysteryOffers(Action<bool> onDone) => onDone?.Invoke(false);
}
