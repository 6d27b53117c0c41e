/*
 * Purchase result: flags for deposits and unlockables, alongside the added unlockable ids, the
 * currency deposits and the mystery items.
 */
using System;

namespace Objects
{
    [Serializable]
    public partial class IAPPurchaseBody
    {
        public bool hasDeposits;

        public bool hasUnlockables;

        public string[] unlockablesAdded;

        public IAPPurchaseDeposit[] depositsAdded;

        public IAPPurchaseMysteryItem[] mysteryUnlockables;
    }
}
