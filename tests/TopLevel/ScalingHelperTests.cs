/*
 * The helper sizes a RectTransform to its sprite's size times the object's scale, at 100 UI units
 * per world unit, so (2 × 1.5, 1 × 2) gives (300, 200). Setting resize and sending OnValidate
 * repeats the sizing, giving (150, 200) for a 1 × 1 sprite, and clears the flag.
 */
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class ScalingHelperTests
    {
        [Fact]
        public void ASpriteBackedRectTakesTheSpritesScaledSizeInUIUnitsAndResizesAgainOnRequest()
        {
            var go = Frames.Inactive("sprite frame");
            var rect = go.AddComponent<RectTransform>();
            var sprite = go.AddComponent<SpriteRenderer>();
            sprite.size = new Vector2(2, 1);
            go.transform.localScale = new Vector3(1.5f, 2f, 1f);
            var helper = go.AddComponent<ScalingHelper>();
            go.SetActive(true);
            Assert.Equal(new Vector2(300, 200), rect.sizeDelta);

            sprite.size = new Vector2(1, 1);
            helper.resize = true;
            helper.SendMessage("OnValidate");
            Assert.False(helper.resize);
            Assert.Equal(new Vector2(150, 200), rect.sizeDelta);
        }
    }
}
