/*
 * Identifies one unlockable tied to a redeem code by its id.
 */
using System;

namespace Objects
{
    [Serializable]
    public class RedeemCodeUnlockable
    {
        public string unlockableId;
    }
}
