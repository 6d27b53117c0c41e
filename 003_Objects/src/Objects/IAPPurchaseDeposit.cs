/*
 * One currency deposit from a purchase, given as a currency type name and an amount.
 */
using System;

namespace Objects
{
    [Serializable]
    public class IAPPurchaseDeposit
    {
        public string currencyType;

        public int value;
    }
}
