using System.Collections.Generic;
using System.Linq;
using Objects;

namespace Assets.Scripts.Objects
{
	public partial class PlayerOffers
	{
		/// <summary>The mystery items the offer may give, as prizes to preview (one per mystery item, its tier from the item's).</summary>
		public IEnumerable<UnlockableInfo> GetPreviewPrizes() =>
			(mysteryItemMap ?? new Dictionary<string, OfferMysteryItem>()).Select(pair => new UnlockableInfo { id = pair.Key, itemType = pair.Value.type, itemTier = pair.Value.tier });
	}
}
