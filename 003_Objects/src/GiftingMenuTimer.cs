/*
 * Counts down from the cached gifting time when there is cached gift data, and opens the gift
 * receiving window when the badge is clicked.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DateTime = System.DateTime;

/// <summary>
/// Gifting Menu Timer. Checks the time of received gifts. Opens the gift receiving window.
/// </summary>
public class GiftingMenuTimer : MainMenuTimer
{
    public override void Load()
    {
        base.Load();

        StopTimer(false);
        
        if (PlayerCache.Instance.GetData(PlayerManagerHelper.GiftsFieldCache).IsNullOrEmpty())
        {
            StopTimer(false);
            return;
        }

        // Passes the cached gifting time and 86400, the seconds in a day, to OffsetToNoCountCut,
        // and runs the timer with no callback.
        RunTimer(TutorialsHelper.Instance.OffsetToNoCountCut(PlayerCache.Instance.GetData(PlayerManagerHelper.GetTimesGifted), 86400), null);
    }

    public void OpenGiftsPanel()
    {
        ClearTimerFinishedCallback();

        // The window opens only when no popup is open and the cached gifts field is empty.
        if (PopupCanvas.Instance.IsOpen || !PlayerCache.Instance.GetData(PlayerManagerHelper.GiftsFieldCache).IsNullOrEmpty())
            return;

        if (GiftReceivingWindow.CheckIfPlayerReceivedRewards())
            return;
        
        GiftReceivingWindow.CreateAndOpen();
    }
}
