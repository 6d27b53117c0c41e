/*
 * Tests the sort-scrolls task panel, whose private fields are wired by reflection. Parts makes
 * five child objects under the panel, each with a given component. Panel gives five forward
 * scrolls the five forward sprites in order and adds scrolls, masks, unrolled views and a frame.
 * One test checks that each enabling deals the forward sprites into a new arrangement where no
 * scroll keeps its sprite; the other checks that grabbing a second scroll by gamepad lets the
 * first one go.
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
        /// <summary>
        /// Each object already has a RectTransform from its constructor, so GetComponent returns
        /// that one, and only other component types are added.
        /// </summary>
        static T[] Parts<T>(GameObject panel, string name) where T : Component =>
            Enumerable.Range(0, 5).Select(i =>
            {
                var go = new GameObject(name + i, typeof(RectTransform));
                go.transform.SetParent(panel.transform);
                return go.GetComponent<T>() ?? go.AddComponent<T>();
            }).ToArray();

        /// <summary>The panel with its five scrolls, their sprites, masks and unrolled views, and its frame.</summary>
        static SortScrolls Panel(out GameObject go, out Image[] forward, out Image[] scrolls)
        {
            go = Frames.Inactive("sort scrolls");
            var panel = go.AddComponent<SortScrolls>();
            forward = Parts<Image>(go, "forward");
            // Scroll i starts on sprites[i], so before the first opening every scroll holds its
            // own sprite.
            Sprite[] sprites = Enumerable.Range(0, 5).Select(_ => new Sprite()).ToArray();
            for (int i = 0; i < 5; i++)
                forward[i].sprite = sprites[i];
            scrolls = Parts<Image>(go, "scroll");
            Set(panel, "forwardScrolls", forward);
            Set(panel, "scrolls", scrolls);
            Set(panel, "forwardScrollSprites", sprites);
            Set(panel, "scrollSprites", Enumerable.Range(0, 5).Select(_ => new Sprite()).ToArray());
            Set(panel, "unrolledScrollMasks", Parts<RectTransform>(go, "mask"));
            Set(panel, "unrolledScrolls", Parts<Image>(go, "unrolled"));
            Set(panel, "mainFrame", Parts<RectTransform>(go, "frame")[0]);
            return panel;
        }

        [Fact]
        public void EachOpeningDealsEveryScrollItsOwnSpriteAwayFromItsSpot()
        {
            var panel = Panel(out GameObject go, out Image[] forward, out _);

            // Over twenty openings, each must leave five distinct sprites with none at the index
            // it held before that opening, compared against the arrangement the previous opening
            // left.
            for (int opening = 0; opening < 20; opening++)
            {
                Sprite[] before = forward.Select(scroll => scroll.sprite).ToArray();
                go.SetActive(true);
                Assert.Equal(5, forward.Select(scroll => scroll.sprite).Distinct().Count());
                Assert.All(Enumerable.Range(0, 5), i => Assert.NotSame(before[i], forward[i].sprite));
                go.SetActive(false);
            }
        }

        [Fact]
        public void AGamepadGrabWhileAScrollIsHeldLetsTheHeldScrollGo()
        {
            var panel = Panel(out GameObject go, out _, out Image[] scrolls);
            var items = scrolls.Select(scroll => scroll.gameObject.AddComponent<SortScrolls.DraggableItem>()).ToArray();
            RectTransform[] triggers = Parts<RectTransform>(go, "trigger");
            foreach (var trigger in triggers)
                trigger.position = new Vector3(5000f, 5000f, 0f);
            Set(panel, "dragTriggers", triggers);
            Set(panel, "sfx", go.AddComponent<SfxGroup>());
            try
            {
                go.SetActive(true);
                // isDragging is set on each item before its grab, as the drag state the panel
                // reads; after the second grab only item 1 may still be dragging.
                items[0].isDragging = true;
                panel.GrabScroll(0);
                items[1].isDragging = true;
                panel.GrabScroll(1);
                // The release is checked after a short wait so it can take effect over the
                // following frames.
                Frames.Wait(0.1f);
                Assert.False(items[0].isDragging);
                Assert.True(items[1].isDragging);
                // The unrolled view of the held scroll at index 1 must be showing.
                Assert.True(((Image[])Get(panel, "unrolledScrolls"))[1].enabled);
            }
            finally
            {
                Object.DestroyImmediate(go);
            }
        }
    }
}
