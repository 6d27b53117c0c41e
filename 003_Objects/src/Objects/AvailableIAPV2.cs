/*
 * Serializable description of one in-app purchase offer: its id, integer type codes, display
 * price, color and image reference, discount windows and availability dates, plus a SpriteDownload
 * slot for the image.
 */
using System;

namespace Objects
{
    [Serializable]
    public partial class AvailableIAPV2
    {
        public string iapId;

        public int iapType;

        public string name;

        public int iapProductType;

        public string price;

        public string colorHexString;

        public string iapImageUrl;

        public string iapImageHash;

        public IAPDiscounts discounts;

        public long startDate;

        public long endDate;

        public SpriteDownload iapDownload;
    }
}
