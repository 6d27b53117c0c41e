using System;
using Assets.Scripts.Objects;

public partial class FriendGiftUI
{
    /// <summary>
    /// A gift a friend sent: who sent it to whom, its message, its item and whether it was seen and equipped.
    /// </summary>
    [Serializable]
    public class GiftData
    {
        public string id;
        public string sender;
        public string receiver;
        public string giftMessage;
        public string giftableType;
        public OfferUnlockable offerUnlockable;
        public bool isRead;
        public bool isEquipped;
    }

    /// <summary>The gift this entry shows.</summary>
    public GiftData Data = new GiftData();

    /// <summary>Removes the entry from the gift list.</summary>
    public void Delete() => Destroy(gameObject);
}
