/*
 * Checks that InitializeGiftableUI puts the sprite on the entry image, writes the cost as text,
 * joins the entry's Toggle to the given group and leaves the highlight hidden until
 * ToggleHighlight(true).
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class GiftableUIHandlerTests
    {
        [Fact]
        public void AGiftsEntryShowsItsPictureAndCostJoinsTheGroupAndStartsUnhighlighted()
        {
            // The entry is activated only after its Toggle, handler and filled fields exist, so
            // code that runs on activation sees a complete object.
            var entry = Frames.Inactive("gift entry");
            entry.AddComponent<Toggle>();
            var handler = entry.AddComponent<GiftableUIHandler>();
            Parts.Fill(handler);
            var group = new GameObject("gifts").AddComponent<ToggleGroup>();
            entry.SetActive(true);
            try
            {
                var highlight = (GameObject)Get(handler, "giftHighlight");
                var picture = Parts.Picture();
                handler.InitializeGiftableUI(picture, 250, group);
                Assert.Same(picture, ((Image)Get(handler, "giftImage")).sprite);
                Assert.Equal("250", ((TMP_Text)Get(handler, "costText")).text);
                Assert.Same(group, entry.GetComponent<Toggle>().group);
                Assert.False(highlight.activeSelf);
                handler.ToggleHighlight(true);
                Assert.True(highlight.activeSelf);
            }
            finally
            {
                // Both objects are destroyed in finally because the toggle group lives outside the
                // entry's hierarchy.
                Object.DestroyImmediate(entry);
                Object.DestroyImmediate(group.gameObject);
            }
        }
    }
}
