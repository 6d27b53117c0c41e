/*
 * Mystery reward entry: tier, type, unlockable id, whether it was dusted, its dust conversion and
 * a multiplier.
 */
using System;

namespace Objects
{
    [Serializable]
    public class IAPPurchaseMysteryItem
    {
        public int tier;

        public string type;

        public string unlockableId;

        public bool dusted;

        public int dustConversion;

        public int multiplier;
    }
}
