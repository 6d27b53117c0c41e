/*
 * Discount windows, either global through isGlobal and its dates, or per currency.
 */
using System;

namespace Objects
{
    [Serializable]
    public class IAPDiscounts
    {
        public IAPCurrency[] currencies;

        public bool isGlobal;

        public long globalStartDate;

        public long globalEndDate;
    }
}
