/*
 * Serializable record of a received gift: sender, box and transaction ids, message, and opening
 * time as a long.
 */
using System;

namespace Objects
{
    [Serializable]
    public class Gift
    {
        public string senderFid;
        public string giftBoxId;
        public string giftBoxTxnId;
        public string giftFrom;
        public string giftMessage;
        public long giftOpenedAt;
    }
}
