/*
 * Small banner data: localization keys with fallback text and parameter strings for both title and
 * description, plus an image, a type string, a BannerColor and a link URL.
 */
using System;
using ClawMachine;

namespace Objects
{
    [Serializable]
    public class SmallBanner
    {
        public string titleKey;

        public string titleFallback;

        public string titleParameters;

        public string descriptionKey;

        public string descriptionFallback;

        public string descriptionParameters;

        public BannerImage bannerImage;

        public string bannerType;

        public BannerColor bannerColor;

        public string linkURL;
    }
}
