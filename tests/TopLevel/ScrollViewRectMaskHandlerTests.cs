/*
 * The handler keeps the mask's horizontal softness and scales its vertical softness with the
 * scroll position. At the bottom the vertical softness doubles from 10 to 20, halfway it lies
 * between the two, and at the top it returns to 10. Once the object is disabled, scroll changes
 * leave the softness alone.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.TopLevel
{
    public class ScrollViewRectMaskHandlerTests
    {
        [Fact]
        public void TheMaskSoftensMoreAwayFromTheTopIsRestoredAtTheTopAndStopsFollowingWhenDisabled()
        {
            var go = new GameObject("view");
            go.SetActive(false);
            var scroll = go.AddComponent<ScrollRect>();
            var mask = go.AddComponent<RectMask2D>();
            mask.softness = new Vector2Int(4, 10);
            // The fields are set before the object activates, so the handler already has its
            // scroll view and mask when it wakes.
            var handler = go.AddComponent<ScrollViewRectMaskHandler>();
            handler.scrollRect = scroll;
            handler.rectMask = mask;
            go.SetActive(true);

            scroll.onValueChanged.Invoke(new Vector2(0f, 0f));
            Assert.Equal(new Vector2Int(4, 20), mask.softness);
            scroll.onValueChanged.Invoke(new Vector2(0f, 0.5f));
            Assert.Equal(4, mask.softness.x);
            Assert.InRange(mask.softness.y, 11, 20);
            scroll.onValueChanged.Invoke(new Vector2(0f, 1f));
            Assert.Equal(new Vector2Int(4, 10), mask.softness);

            go.SetActive(false);
            scroll.onValueChanged.Invoke(new Vector2(0f, 0f));
            Assert.Equal(new Vector2Int(4, 10), mask.softness);
            Object.DestroyImmediate(go);
        }
    }
}
