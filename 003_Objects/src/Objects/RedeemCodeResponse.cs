/*
 * A backend response for a redeemed code. It holds arrays of granted unlockables and deposits,
 * plus a flight config id string.
 */
using System;

namespace Objects
{
    [Serializable]
    public class RedeemCodeResponse : BackendResponse
    {
        public RedeemCode body;
    }

    [Serializable]
    public class RedeemCode
    {
        public RedeemCodeUnlockable[] unlockables;
        public RedeemCodeDeposit[] deposits;

        public string flightConfigId;
    }
}
