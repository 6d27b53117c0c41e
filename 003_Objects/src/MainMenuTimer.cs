using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DateTime = System.DateTime;

/// <summary>
/// Main Menu Timer. All Menu Timer inherits this class. Allows setting the border, icon and text.
/// It also includes a timer that counts down to a timestamp.
/// All of these are children to the Right Bar Canvas in Main Menu, generally.
/// </summary>
public class MainMenuTimer : MonoBehaviour
{
    [Header("Notice Symbol/Text")]
    [SerializeField] protected GameObject noticeObj;
    
    [SerializeField] protected GameObject noticeSymbol;
    
    [SerializeField] protected TMP_Text noticeText;
    
    [SerializeField] protected GameObject exclamationSymbol;
    
    [Header("Timer")]
    [SerializeField] protected TMP_Text timerText;

    [SerializeField]
    protected Image border;
    
    [SerializeField]
    protected Image icon;
    
    protected DateTime setTime;
    private bool runTimer;
    private Action onTimerFinished;

    /// <summary>
    /// Virtual Load method, usually set to run these and be overriden
    /// </summary>
    public virtual void Load()
    {
        StopTimer();
    }

    /// <summary>
    /// Virtual UnLoad method, will run when it's destroyed or things of that nature. Use this method to stop listeners usually.
    /// SetTimer should have this stopped if needed so it doesn't run in the background.
    /// </summary>
    public virtual void UnLoad()
    {
        StopTimer();
        ClearTimerFinishedCallback();
    }

    public virtual bool CanShow()
    {
        return true;
    }
    
    /// <summary>
    /// Checks if the parent should show or not.
    /// </summary>
    private void ShouldHideParent()
    {
        // A sprite is only switched to sliced and turned on if one is set; an empty image keeps
        // its state.
        if (border.sprite != null)
        {
            border.type = Image.Type.Sliced;
            border.enabled = true;
        }

        if (icon.sprite != null)
        {
            icon.type = Image.Type.Sliced;
            icon.enabled = true;
        }

        // Toggles the object only when its state differs from the running flag, stopping the timer
        // before hiding it.
        if (gameObject.activeSelf != runTimer)
        {
            if (runTimer == false) StopTimer();
            
            gameObject.SetActive(runTimer);
        }
        
        // The parent follows this object, so one timer per parent is assumed.
        transform.parent.gameObject.SetActive(gameObject.activeSelf);
    }

    /// <summary>
    /// Main Timer Component. Updates the time on the left and sets the hex icon to the active sprite when it's available.
    /// </summary>
    protected virtual void Update()
    {
        if (runTimer == false)
            return;

        // Counts against backend time, not device time, so changing the local clock does not move
        // the countdown.
        var timeLeft = setTime - TutorialsHelper.Instance.GetBackendTimeStamp();
        var timeText = GameExtensions.TimeConvertSecondsDescendingAutofill(timeLeft);
        
        var seconds = "seconds".ToLocalizeOrDefault("s");
        var minutes = "minutes".ToLocalizeOrDefault("m");
        var hours = "hours".ToLocalizeOrDefault("h");
        var days = "days".ToLocalizeOrDefault("d");
        // The helper's English unit words are swapped for localized short forms, "s" "m" "h" "d"
        // by default.
        timeText = timeText?.Replace("seconds", seconds);
        timeText = timeText?.Replace("minutes", minutes);
        timeText = timeText?.Replace("hours", hours);
        timeText = timeText?.Replace("days", days);

        // Update Text Fields
        if (timerText != null) timerText.text = timeText;

        // Check for < 0 and disable things, then check timer finished
        if (!(timeLeft.TotalSeconds < 0))
            return;
        
        if (runTimer)
        {
            // The callback is cleared before it runs, so it fires at most once; a callback that
            // restarts the timer keeps the new countdown and its callback running.
            var finished = onTimerFinished;
            var endedAt = setTime;
            onTimerFinished = null;
            finished?.Invoke();
            if (runTimer && setTime != endedAt)
                return;
        }
        
        // Turn off the button if it's not being used
        StopTimer();
        
        if (exclamationSymbol != null)
            exclamationSymbol.SetActive(false);

        // If no notice is set on a timer with a empty timer, hide the parent
        var numEnabled = 0;
        if (noticeSymbol != null && noticeSymbol.activeSelf)
            numEnabled++;
        if (noticeText != null && noticeText.gameObject.activeSelf)
            numEnabled++;

        // With no notice shown, neither its object nor its symbol or text, the badge is hidden along
        // with its parent.
        if (!noticeObj.activeSelf && numEnabled == 0)
        {
            gameObject.SetActive(false);
            ShouldHideParent();
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Used for time sensitive binds that requiring syncing through out the time instead of a separate method.
    /// </summary>
    /// <param name="text">Text to set, usually time related</param>
    protected void SetText(string text)
    {
        timerText.text = text;
    }

    /// <summary>
    /// Starts the Timer.
    /// </summary>
    /// <param name="timestamp">epoch timestamp to end on</param>
    /// <param name="onDone">Method to run when timer is completed</param>
    protected void RunTimer(long timestamp, Action onDone)
    {
        setTime = TutorialsHelper.TimeStampToDateTime(timestamp);
        onTimerFinished = onDone;
        runTimer = true;
        // Starting a timer always shows the object and its parent, whatever CanShow said.
        gameObject.SetActive(true);
        
        if (timerText != null) timerText.gameObject.SetActive(true);
        
        transform.parent.gameObject.SetActive(gameObject.activeSelf);
    }

    /// <summary>
    /// Stops the timer, optionally run the Callback.
    /// </summary>
    /// <param name="runCallback">Cancel Callback</param>
    protected void StopTimer(bool runCallback = true)
    {
        runTimer = false;
        
        if (timerText != null)
            timerText.gameObject.SetActive(false);
        
        // The default true keeps the callback, so a later RunTimer replaces it, or it stays
        // pending.
        if (runCallback == false)
            ClearTimerFinishedCallback();
    }

    /// <summary>
    /// Stops the Callback from running when it's finished
    /// </summary>
    protected void ClearTimerFinishedCallback()
    {
        onTimerFinished = null;
    }
    
    /// <summary>
    /// Sets a notice icon and visibility, optionally include a text field that'll update the notice content that's setup
    /// </summary>
    /// <param name="active">If the notice should be active</param>
    /// <param name="notice">Text to throw in the text field for the notice</param>
    protected void SetNotice(bool active, string notice = "")
    {
        // Setting a notice stops the countdown but keeps its callback.
        StopTimer();

        if (noticeSymbol != null)
            noticeSymbol.SetActive(active);

        if (noticeObj != null)
            noticeObj.SetActive(active);

        if (noticeText != null)
        {
            noticeText.gameObject.SetActive(active);
            noticeText.text = notice;
        }
    }
}
