/*
 * Serializable banner with a color, a time window, a default image and per-language image
 * overrides that GetBannerImage picks between.
 */
using System;

namespace Objects
{
    [Serializable]
    public partial class Banner
    {
        public string bannerColor;

        public bool displayTimeLeft;

        public long startTime;

        public long endTime;

        public BannerImage bannerImage;

        public BannerLanguageVariant[] bannerLanguageVariants;

        /// <summary>
        /// Scans the variants in order and returns the image of the first one whose languages
        /// contain iso, otherwise the default image; for example, iso "at" with a variant listing
        /// "de" and "at" gives that variant's image, while "fr" gives bannerImage.
        /// </summary>
        public BannerImage GetBannerImage(string iso)
        {
            if (bannerLanguageVariants != null)
            {
                foreach (BannerLanguageVariant variant in bannerLanguageVariants)
                {
                    // Null variants and null language lists are skipped, and Array.IndexOf
                    // compares strings case-sensitively, so "DE" does not match "de".
                    if (variant != null && variant.languages != null && Array.IndexOf(variant.languages, iso) >= 0)
                    {
                        return variant.bannerImage;
                    }
                }
            }
            return bannerImage;
        }
    }
}
