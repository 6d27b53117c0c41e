/*
 * Drives the banner carousel through real frames with three banners. The first banner starts
 * centred, the carousel scrolls on by itself after its auto-scroll time with the dots following,
 * and a dot's switch call brings its banner back. The carousel and the dot prefab start inactive
 * so their fields can be set before startup.
 */
using System.Linq;
using Objects;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Object = UnityEngine.Object;

namespace Tests.TopLevel
{
    public class BannerCarouselTests
    {
        /// <summary>
        /// Builds a banner whose sprite download already holds a picture, so the carousel can show
        /// it without a download; index n gives the file name bannern.
        /// </summary>
        static Banner Banner(int index) => new Banner
        {
            index = index,
            bannerImage = new BannerImage { fileName = "banner" + index, sprite = new SpriteDownload("banners", "banner" + index, "", "", 1) { image = Parts.Picture() } }
        };

        [Fact]
        public void TheCarouselShowsTheFirstBannerScrollsOnByItselfAndADotJumpsToItsBanner()
        {
            GameObject go = Frames.Inactive("carousel");
            var carousel = Parts.Fill(go.AddComponent<BannerCarousel>());
            GameObject dotPrefab = Frames.Inactive("dot");
            var dot = Parts.Fill(dotPrefab.AddComponent<CarouselButton>());
            Set(carousel, "carouselButtonPrefab", dotPrefab);
            Set(carousel, "duration", 0.2f);
            Set(carousel, "distance", 300f);
            Set(carousel, "maxAutoScrollTime", 1f);
            // Activation comes after every field is set, so the carousel starts with these timings
            // and this prefab.
            go.SetActive(true);
            Banner[] banners = Enumerable.Range(0, 3).Select(Banner).ToArray();
            var middle = (Image)Get(carousel, "middle");
            var right = (Image)Get(carousel, "right");
            var left = (Image)Get(carousel, "left");
            try
            {
                carousel.SetCarousel(new BannerImage { fileName = "header" }, banners);
                Assert.Same((Sprite)banners[0].sprite, middle.sprite);
                Assert.Same((Sprite)banners[1].sprite, right.sprite);
                Assert.False(left.enabled);
                var dots = ((Transform)Get(carousel, "carouselButtonContainer")).GetComponentsInChildren<CarouselButton>(true);
                Assert.Equal(3, dots.Length);

                // Half a second is inside the 1 s auto-scroll time, so nothing has moved yet. One
                // more second passes both that time and the 0.2 s slide, leaving banner 1 centred
                // at x 0 with banner 0 shown on the left.
                Frames.Wait(0.5f);
                Assert.Same((Sprite)banners[0].sprite, middle.sprite);
                Frames.Wait(1f);
                Assert.Same((Sprite)banners[1].sprite, middle.sprite);
                Assert.Equal(0f, middle.GetComponent<RectTransform>().localPosition.x);
                Assert.Same((Sprite)banners[0].sprite, left.sprite);
                Assert.True(left.enabled);
                Assert.True(((GameObject)Get(dots[1], "buttonOn")).activeSelf);
                Assert.False(((GameObject)Get(dots[0], "buttonOn")).activeSelf);

                // The slide back to banner 0 ends within 0.4 s, and the last button handler on the
                // carousel then holds banner 0.
                dots[0].SwitchImage();
                Frames.Wait(0.4f);
                Assert.Same((Sprite)banners[0].sprite, middle.sprite);
                Assert.False(left.enabled);
                Assert.Same(banners[0], carousel.GetComponents<BannerButtonHandler>().Last().banner);
            }
            finally
            {
                Object.DestroyImmediate(go);
                Object.DestroyImmediate(dotPrefab);
            }
        }
    }
}
