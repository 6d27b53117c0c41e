/*
 * Currency code with start and end dates bounding when it applies.
 */
using System;

namespace Objects
{
    [Serializable]
    public class IAPCurrency
    {
        public string currencyCode;

        public long startDate;

        public long endDate;
    }
}
