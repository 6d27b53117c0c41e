/*
 * Groups a header image, the main banners and the small banners delivered together.
 */
using System;

namespace Objects
{
    [Serializable]
    public partial class BannerData
    {
        public BannerImage headerBanner;

        public Banner[] mainBanners;

        public SmallBanner[] smallBanners;
    }
}
