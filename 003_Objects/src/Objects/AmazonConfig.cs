using System;

namespace Objects
{
    /// <summary>
    /// The store's gifting settings: whether gifting is on and how long two players must be friends first.
    /// </summary>
    [Serializable]
    public class AmazonConfig
    {
        public bool giftingActive;
        public long minFriendshipPeriodInMs;
    }
}
