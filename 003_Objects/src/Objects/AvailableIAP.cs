/*
 * Serializable record of one purchasable product, with its store identifiers and availability
 * window.
 */
using System;

namespace Objects
{
    [Serializable]
    public class AvailableIAP
    {
        public string productName;

        public long startDate;

        public long endDate;

        public IAPStoreIDs productIds;
    }
}
