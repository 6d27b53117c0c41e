using System.Collections.Generic;
using Assets.Scripts.Objects;

namespace ClawMachine
{
    /// <summary>
    /// A claw machine play's winnings as the prize screen shows them: the prize, the unlockables it
    /// brought, what duplicates turned into, and the currency won.
    /// </summary>
    public partial class GachaPlayWinnings
    {
        public GachaPrize gachaPrize;

        /// <summary>The keys of the unlockables the play brought.</summary>
        public List<string> newUnlockableList = new List<string>();

        public List<OfferUnlockable> offerUnlockables = new List<OfferUnlockable>();

        /// <summary>What kind of reward the play gave ("PREMIUM", "BASE", or an unlockable).</summary>
        public string rewardType = string.Empty;

        public int premiumCurrencyWon;

        public int cashWon;

        public int dustWon;

        public void OfferUnlockableAdd(OfferUnlockable offerUnlockable)
        {
            offerUnlockables ??= new List<OfferUnlockable>();
            offerUnlockables.Add(offerUnlockable);
        }
    }
}
