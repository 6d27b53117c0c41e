/*
 * Checks GiftingMenuTimer against player-cache preferences. A last-gift time one hour ago gives a
 * countdown shown from 22h, and clearing the sent-gifts cache hides the timer. The gift receiving
 * window opens only when neither sent nor received gifts are cached.
 */
using TMPro;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class GiftingMenuTimerTests
    {
        [Fact]
        public void SentGiftsCountDownADayFromTheLastGiftAndThePanelOpensOnlyWithNoneSentAndNoneReceived()
        {
            // The menu handler and timer come from FlightPassMenuTimerTests, whose CleanUp tears
            // them down in finally.
            var (handler, timer) = FlightPassMenuTimerTests.Menu<GiftingMenuTimer>();
            var canvas = PopupCanvas.Instance;
            // The final assert expects this child, named with ScreenName, to become the canvas's
            // open screen.
            new GameObject(GiftReceivingWindow.ScreenName).transform.SetParent(canvas.transform);
            PlayerPrefs.SetString("PlayerCache." + PlayerManagerHelper.GiftsFieldCache, "goose1");
            // The last gift is stored as a time 3600 s in the past, so a one-day countdown has
            // just under 23 hours left and its text starts with 22.
            PlayerPrefs.SetString("PlayerCache." + PlayerManagerHelper.GetTimesGifted, (EstimatedServerTime.UTCNow() - 3600).ToString());
            try
            {
                handler.LoadOrRefreshTimers();
                Frames.Wait(0.05f);
                var timerText = (TMP_Text)Get(timer, "timerText");
                Assert.True(timerText.gameObject.activeSelf);
                // Replace folds the long unit word into "h" so the check holds for either form of
                // the hours label.
                Assert.StartsWith("22h", timerText.text.Replace("hours", "h"));

                timer.OpenGiftsPanel();
                Assert.False(canvas.IsOpen);
                PlayerPrefs.DeleteKey("PlayerCache." + PlayerManagerHelper.GiftsFieldCache);
                handler.LoadOrRefreshTimers();
                Assert.False(timerText.gameObject.activeSelf);
                PlayerPrefs.SetString("PlayerCache." + PlayerManagerHelper.ReceivedGiftsCache, "gift1");
                timer.OpenGiftsPanel();
                Assert.False(canvas.IsOpen);
                PlayerPrefs.DeleteKey("PlayerCache." + PlayerManagerHelper.ReceivedGiftsCache);
                timer.OpenGiftsPanel();
                Assert.Equal(GiftReceivingWindow.ScreenName, canvas.openScreen.name);
            }
            finally
            {
                PlayerPrefs.DeleteKey("PlayerCache." + PlayerManagerHelper.GiftsFieldCache);
                PlayerPrefs.DeleteKey("PlayerCache." + PlayerManagerHelper.GetTimesGifted);
                FlightPassMenuTimerTests.CleanUp(timer, handler);
                Object.DestroyImmediate(canvas.gameObject);
            }
        }
    }
}
