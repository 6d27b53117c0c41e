/*
 * Checks SystemMessageHandler's banner. SetMessage writes the text and tints the two side lines
 * light red for an error and white otherwise. It places the lines just beyond the camera's pixel
 * width, 16 pixels below the top. The banner must hide itself after about three seconds.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.TopLevel
{
    public class SystemMessageHandlerTests
    {
        [Fact]
        public void AMessageShowsForThreeSecondsBetweenItsLinesTintedRedAsAnErrorAndWhiteOtherwise()
        {
            new GameObject("camera") { tag = "MainCamera" }.AddComponent<Camera>();
            var banner = new GameObject("system message", typeof(RectTransform));
            var handler = banner.AddComponent<SystemMessageHandler>();
            handler.messageText = new GameObject("text", typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
            handler.messageText.transform.SetParent(banner.transform);
            handler.lines = new[] { "left", "right" }.Select(n => { var line = new GameObject(n, typeof(RectTransform)).AddComponent<Image>(); line.transform.SetParent(banner.transform); return line; }).ToArray();
            float width = Camera.main.pixelWidth, height = Camera.main.pixelHeight;

            handler.SetMessage("Goose left the game", true);
            Assert.Equal("Goose left the game", handler.messageText.text);
            Assert.Equal(new Color(1, 0.6f, 0.6f), handler.lines[1].color);
            // For a 1920 × 1080 camera the left line sits at (-1984, 1064) and the right at (1984,
            // 1064).
            Assert.Equal(new Vector2(-width - 64, height - 16), handler.lines[0].rectTransform.anchoredPosition);
            Assert.Equal(new Vector2(width + 64, height - 16), handler.lines[1].rectTransform.anchoredPosition);
            // Line width is 0.25 less 64 over the pixel width, for example 0.25 - 64/1920 ≈
            // 0.2167, compared to four decimal places.
            Assert.Equal(0.25f - 64 / width, handler.lines[0].rectTransform.sizeDelta.x, 4);
            // At 2.9 seconds the banner is still up; by 3.1 seconds it must be hidden.
            Frames.Wait(2.9f);
            Assert.True(banner.activeSelf);
            Frames.Wait(0.2f);
            Assert.False(banner.activeSelf);

            // The banner is reactivated because the timed hide deactivated it.
            banner.SetActive(true);
            handler.SetMessage("Goose joined", false);
            Assert.Equal(Color.white, handler.messageText.color);
            Assert.Equal(Color.white, handler.lines[0].color);
        }
    }
}
