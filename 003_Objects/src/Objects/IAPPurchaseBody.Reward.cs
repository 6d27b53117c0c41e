using System;

namespace Objects
{
    /// <summary>
    /// What a purchase's receipt grants: the currency products bought and the offer's reward.
    /// </summary>
    public partial class IAPPurchaseBody
    {
        public IAPPurchaseProduct[] products;

        public IAPPurchaseReward reward;
    }

    /// <summary>
    /// A currency product bought: the currency named by string and the amount.
    /// </summary>
    [Serializable]
    public class IAPPurchaseProduct
    {
        public string type;
        public int value;
    }

    /// <summary>
    /// An offer's reward: an unlockable, currency changes (negative ones are costs), a flight pass, a
    /// mystery item, and the items turned to dust with the flight they came from.
    /// </summary>
    [Serializable]
    public class IAPPurchaseReward
    {
        public string unlockableId;
        public IAPPurchaseCurrencyChange[] currencyChanges;
        public IAPPurchaseFlightPass flightPass;
        public IAPPurchaseRewardMysteryItem mysteryItem;
        public IAPPurchaseMysteryItem[] dustedItems;
        public string mysteryItemFlightId;
    }

    [Serializable]
    public class IAPPurchaseCurrencyChange
    {
        public string currencyType;
        public int change;
    }

    [Serializable]
    public class IAPPurchaseFlightPass
    {
        public string id;
    }

    /// <summary>
    /// The mystery item a reward grants, by its id, with its kind, tier, multiplier and tags.
    /// </summary>
    [Serializable]
    public class IAPPurchaseRewardMysteryItem
    {
        public string mysteryItemId;
        public string type;
        public int tier;
        public int multiplier;
        public string[] tags;
    }
}
