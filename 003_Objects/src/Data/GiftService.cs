using System;
using System.Collections.Generic;

namespace Data
{
    /// <summary>
    /// The player's gifts: the lists fetched from the service, and marking a gift seen.
    /// </summary>
    public static class GiftService
    {
        public enum GiftType
        {
            RECEIVED,
            SENT
        }

        /// <summary>The gifts of each list, as last fetched.</summary>
        public static readonly Dictionary<GiftType, List<FriendGiftUI.GiftData>> Gifts = new Dictionary<GiftType, List<FriendGiftUI.GiftData>>
        {
            { GiftType.RECEIVED, new List<FriendGiftUI.GiftData>() },
            { GiftType.SENT, new List<FriendGiftUI.GiftData>() }
        };

        /// <summary>Raised with the list once its gifts are fetched.</summary>
        public static event Action<GiftType> OnGiftsLoaded;

        /// <summary>Fetches the list's gifts from the service (nothing while nobody is signed in).</summary>
        public static async void GetUserGifts(GiftType type)
        {
            if (ServicesManager.client == null)
                return;
            var response = await ServicesManager.client.GetUserGifts(type.ToString());
            if (response.requestState != Objects.RequestState.SUCCESS || response.body == null)
                return;
            Gifts[type] = response.body;
            OnGiftsLoaded?.Invoke(type);
        }

        /// <summary>Marks the entry's gift seen, here and on the service.</summary>
        public static void ViewGift(FriendGiftUI gift)
        {
            gift.Data.isRead = true;
            if (ServicesManager.client != null)
                _ = ServicesManager.client.ViewGift(gift.Data.id);
        }
    }
}
