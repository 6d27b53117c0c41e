/*
 * Checks how an InvertedMaskImage picks its rendering material. Under a ReversibleRectMask2D
 * parent it must render with a material that carries the mask's size, its world offset and the
 * ReverseRectMask2D keyword, and it must hand back that same instance on later reads. With no mask
 * and no sprite it must render with the material it was given, and that shared material must still
 * exist after the image's object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.TopLevel
{
    public class InvertedMaskImageTests
    {
        [Fact]
        public void AnImageUnderAReversibleMaskDrawsInsideOutOfItsRectAndKeepsItsMaterialWhileTheShaderStays()
        {
            var mask = new GameObject("mask", typeof(RectTransform));
            var rect = (RectTransform)mask.transform;
            rect.sizeDelta = new Vector2(200f, 100f);
            // The mask sits 50 units right of the origin, so the expected _MaskOffset x is 50, and
            // its 200 by 100 size becomes _MaskSize.
            rect.position = new Vector3(50f, 0f);
            mask.AddComponent<ReversibleRectMask2D>();
            var go = new GameObject("hole", typeof(RectTransform));
            go.transform.SetParent(mask.transform, false);
            var image = go.AddComponent<InvertedMaskImage>();
            go.transform.position = Vector3.zero;
            // The hole is parented under the mask, so destroying the mask in finally removes both
            // objects.
            try
            {
                Material drawn = image.materialForRendering;
                Assert.Equal(new Vector4(200f, 100f, 0f, 0f), drawn.GetVector("_MaskSize"));
                Assert.Equal(new Vector4(50f, 0f, 0f, 0f), drawn.GetVector("_MaskOffset"));
                Assert.True(drawn.IsKeywordEnabled("ReverseRectMask2D"));
                // A second read of materialForRendering must return the very same object, so
                // repeated reads do not build a new material each time.
                Assert.Same(drawn, image.materialInstance);
                Assert.Same(drawn, image.materialForRendering);
            }
            finally { Object.DestroyImmediate(mask); }
        }

        [Fact]
        public void AnImageWithNoMaskAndNoSpriteLeavesTheMaterialItSharesWithOtherGraphicsWhenDestroyed()
        {
            var shared = new Material(Shader.Find("UI/Default"));
            var other = new GameObject("other", typeof(RectTransform)).AddComponent<Image>();
            other.material = shared;
            var go = new GameObject("hole", typeof(RectTransform));
            var image = go.AddComponent<InvertedMaskImage>();
            image.material = shared;
            try
            {
                Assert.Same(shared, image.materialForRendering);
                Object.DestroyImmediate(go);
                // The implicit Unity bool on shared is false for a destroyed object, so this
                // checks that the material survived the image and is still assigned to the other
                // Image.
                Assert.True(other.material == shared && shared);
            }
            finally { Object.DestroyImmediate(other.gameObject); }
        }
    }
}
