using System;

namespace Objects
{
    /// <summary>The body of a request giving a friend an unlockable as a gift.</summary>
    [Serializable]
    public class GiftApiRequest
    {
        public string unlockableId;
        public string gifterNickname;
        public string giftMessage;
        public string giftBoxType;
    }
}
