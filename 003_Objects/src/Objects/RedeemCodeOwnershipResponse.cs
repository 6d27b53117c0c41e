/*
 * Backend response whose body holds the redeem code ownership status.
 */
using System;

namespace Objects
{
    [Serializable]
    public class RedeemCodeOwnershipResponse : BackendResponse
    {
        public RedeemCodeOwnership body;
    }
}
