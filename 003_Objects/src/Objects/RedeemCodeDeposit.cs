/*
 * Currency deposit granted by a redeemed code, given as a type name and an amount.
 */
using System;

namespace Objects
{
    [Serializable]
    public class RedeemCodeDeposit
    {
        public string currencyType;

        public int value;
    }
}
