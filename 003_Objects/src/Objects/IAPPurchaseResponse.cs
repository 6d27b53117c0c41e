/*
 * Backend response whose body holds the result of an in-app purchase.
 */
using System;

namespace Objects
{
    [Serializable]
    public class IAPPurchaseResponse : BackendResponse
    {
        public IAPPurchaseBody body;
    }
}
