/*
 * Fills the loot popup from one prize and skips any UI reference that is not set.
 */
using System.Collections.Generic;

namespace Objects
{
    public partial class LootInfoPopup
    {
        /// <summary>Shows the prize: its name, and its rewards in the grid.</summary>
        public void UpdatePopup(LootPrize prize)
        {
            // A null prize leaves the popup as it was.
            if (prize == null)
                return;
            if (LootName != null)
                LootName.text = prize.DisplayName;
            if (RewardsGrid != null)
            {
                // Clears earlier rewards first, so the grid shows only this prize.
                RewardsGrid.ResetRewardValues();
                // A null AssetId becomes an empty-string key, since Dictionary keys cannot be
                // null.
                RewardsGrid.SetNextRewardValues(new Dictionary<string, LootPrize> { [prize.AssetId ?? string.Empty] = prize });
            }
        }
    }
}
