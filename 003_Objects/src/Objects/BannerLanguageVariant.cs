/*
 * Pairs a list of language codes with the banner image used for them.
 */
using System;

namespace Objects
{
    [Serializable]
    public class BannerLanguageVariant
    {
        public string[] languages;

        public BannerImage bannerImage;
    }
}
