/*
 * Builds five of each scroll part under an inactive panel, giving forward scroll i the forward
 * sprite i. The panel is then opened twenty times, and after every opening the five forward images
 * must show five different sprites with none still showing the sprite it had just before that
 * opening. Each opening is compared with the previous one, not with the first layout.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class SortScrollsTests
    {
        static T[] Parts<T>(GameObject panel, string name) where T : Component =>
            Enumerable.Range(0, 5).Select(i =>
            {
                var go = new GameObject(name + i, typeof(RectTransform));
                go.transform.SetParent(panel.transform);
                // GetComponent returns the RectTransform the constructor already added, while
                // components such as Image are added.
                return go.GetComponent<T>() ?? go.AddComponent<T>();
            }).ToArray();

        [Fact]
        public void EachOpeningDealsEveryScrollItsOwnSpriteAwayFromItsSpot()
        {
            var go = Frames.Inactive("sort scrolls");
            var panel = go.AddComponent<SortScrolls>();
            Image[] forward = Parts<Image>(go, "forward");
            Sprite[] sprites = Enumerable.Range(0, 5).Select(_ => new Sprite()).ToArray();
            for (int i = 0; i < 5; i++)
                forward[i].sprite = sprites[i];
            Set(panel, "forwardScrolls", forward);
            Set(panel, "scrolls", Parts<Image>(go, "scroll"));
            Set(panel, "forwardScrollSprites", sprites);
            Set(panel, "scrollSprites", Enumerable.Range(0, 5).Select(_ => new Sprite()).ToArray());
            Set(panel, "unrolledScrollMasks", Parts<RectTransform>(go, "mask"));
            Set(panel, "unrolledScrolls", Parts<Image>(go, "unrolled"));
            Set(panel, "mainFrame", Parts<RectTransform>(go, "frame")[0]);

            // Twenty openings make it unlikely that a deal which only sometimes leaves a scroll on
            // its own sprite passes by chance.
            for (int opening = 0; opening < 20; opening++)
            {
                Sprite[] before = forward.Select(scroll => scroll.sprite).ToArray();
                go.SetActive(true);
                Assert.Equal(5, forward.Select(scroll => scroll.sprite).Distinct().Count());
                // Every scroll must move: none may keep the sprite it showed before this opening.
                Assert.All(Enumerable.Range(0, 5), i => Assert.NotSame(before[i], forward[i].sprite));
                // Turning the panel off lets the next SetActive(true) deal again.
                go.SetActive(false);
            }
        }
    }
}
