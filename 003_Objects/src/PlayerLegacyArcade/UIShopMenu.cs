using System.Linq;
using Assets.Scripts.Objects;
using UnityEngine;

namespace PlayerLegacyArcade
{
	/// <summary>The shop menu: what a purchase brings back is split between the player's cosmetics and the shop's packs.</summary>
	public class UIShopMenu : MonoBehaviour
	{
		/// <summary>The cosmetics the player has unlocked through the shop.</summary>
		public readonly System.Collections.Generic.HashSet<string> UnlockedCosmetics = new System.Collections.Generic.HashSet<string>();

		/// <summary>The unlocked cosmetics join the player's; each pack shows its offer as it is now.</summary>
		public void DemuxCosmeticUnlockableData(string[] unlockedCosmetics, PlayerOffers[] currentOffers)
		{
			foreach (string cosmetic in unlockedCosmetics ?? new string[0])
				UnlockedCosmetics.Add(cosmetic);
			foreach (ShopPackHandler pack in FindObjectsOfType<ShopPackHandler>())
			{
				PlayerOffers offer = currentOffers?.FirstOrDefault(o => pack.Offer != null && o.id == pack.Offer.id);
				if (offer != null)
					pack.RefreshOfferData(offer);
			}
		}
	}
}
