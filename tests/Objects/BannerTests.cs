/*
 * Checks how a banner picks its image by language. Variants are searched in order, passing over
 * null entries and variants without languages. The first variant listing the language wins over
 * later ones. An unlisted language, or no variant list at all, gives the banner's own image.
 */
using Objects;
using Xunit;

namespace Tests.Objects
{
    public class BannerTests
    {
        [Fact]
        public void TheFirstVariantListingTheLanguageGivesTheImageAndOtherLanguagesGetTheDefault()
        {
            var french = new BannerImage { fileName = "fr.png" };
            var banner = new Banner
            {
                bannerImage = new BannerImage { fileName = "default.png" },
                bannerLanguageVariants = new[]
                {
                    null,
                    new BannerLanguageVariant { bannerImage = new BannerImage { fileName = "broken.png" } },
                    new BannerLanguageVariant { languages = new[] { "de", "fr" }, bannerImage = french },
                    new BannerLanguageVariant { languages = new[] { "fr" }, bannerImage = new BannerImage { fileName = "late.png" } },
                },
            };

            // fr is listed by two variants, and the earlier one, which also lists de, wins.
            Assert.Same(french, banner.GetBannerImage("fr"));
            Assert.Equal("default.png", banner.GetBannerImage("ja").fileName);
            banner.bannerLanguageVariants = null;
            Assert.Equal("default.png", banner.GetBannerImage("fr").fileName);
        }
    }
}
