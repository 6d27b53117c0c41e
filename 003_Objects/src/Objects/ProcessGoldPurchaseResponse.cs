/*
 * Backend response whose body holds the unlockables from a gold purchase.
 */
using System;

namespace Objects
{
    [Serializable]
    public class ProcessGoldPurchaseResponse : BackendResponse
    {
        public ProcessGoldPurchase body;
    }
}
