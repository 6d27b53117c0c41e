/*
 * Shows a countdown until a friendship action becomes available again. SetWaitTimeInMs must be
 * called before the panel is enabled. OnEnable converts the wait to seconds, shows a lower-limit
 * text when it rounds to zero, and otherwise starts friendshipTimer. Update counts friendshipTimer
 * down by frame time, rewrites the text each frame, and at zero or below plays the disappear
 * animation and makes the OK button interactable.
 */
using TMPro;
using Velnodex.Temple.Friendships;
using UnityEngine;
using UnityEngine.UI;

public class FriendshipTimerPanelHandler : MonoBehaviour
{
    [SerializeField] private TMP_Text waitTimeText;
    [SerializeField] private TMP_Text descriptionText;

    public Button okButton;
    private Animator animator;

    private long waitTimeInMs;
    private float friendshipTimer;

    private Friend friend;

    public void SetWaitTimeInMs(long time)
    {
        waitTimeInMs = time;
    }

    public void SetFriend(Friend value) => friend = value;

    private void OnEnable()
    {
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }

        var durationInSeconds = waitTimeInMs / 1000.0;
        // Ceiling rounds any positive wait up; for example 1 ms becomes 1000 ms, so a wait of 0 ms
        // takes the lower-limit branch.
        var roundedDownDurationInSeconds = System.Math.Ceiling(durationInSeconds);
        var roundedDownDurationInMs = ((long)roundedDownDurationInSeconds * 1000);
        if (roundedDownDurationInMs == 0)
        {
            descriptionText.gameObject.SetActive(false);
            var key = TranslationManager.Instance.GetKey("NEW_YEAR_TIMER_TEXT_LOWER_LIMIT");
            waitTimeText.text = key;
        }
        else
        {
            descriptionText.gameObject.SetActive(true);
            friendshipTimer = waitTimeInMs / 1000.0f;
            UpdateWaitTimeText();
        }
    }

    public void ClosePanel()
    {
        animator.Play("FriendshipTimerPanelDisappear");
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update()
    {
        // With a non-positive wait the countdown never runs, so the panel does not close by
        // itself.
        if (waitTimeInMs <= 0)
        {
            return;
        }

        //Get the current time progress
        friendshipTimer -= Time.deltaTime;
        //Update it while the panel is open
        UpdateWaitTimeText();

        // At or below zero the panel closes through its animator and the OK button becomes usable
        // again.
        if (friendshipTimer <= 0)
        {
            ClosePanel();
            okButton.interactable = true;
        }
    }

    private void UpdateWaitTimeText()
    {
        // Floor plus one shows the current second as a whole: 4.3 s left shows as 5 s and 0.2 s as
        // 1 s. The value drops to 0 once friendshipTimer goes below zero, which selects the
        // lower-limit key below.
        var roundedDurationInSeconds = System.Math.Floor(friendshipTimer) + 1;
        var roundedDurationInMs = ((long) roundedDurationInSeconds * 1000);
        var time = System.TimeSpan.FromMilliseconds(roundedDurationInMs);

        var key = FriendshipManager.EvaluateKey(time);
        if (time < System.TimeSpan.FromSeconds(1))
        {
            key = TranslationManager.Instance.GetKey(FriendshipManager.CST_NEW_YEAR_TIMER_TEXT_LOWER_LIMIT);
        }

        // A key containing {1} gets the minutes count and a singular or plural unit (singular only
        // for exactly 1); otherwise it gets minutes and seconds. These are TimeSpan components, so
        // 65 s passes 1 and 5.
        if (key.Contains("{1}"))
        {
            var minutesText = time.Minutes == 1
                ? TranslationManager.Instance.GetKey(FriendshipManager.CST_NEW_YEAR_TIMER_TEXT_UNIT_SINGULAR)
                : TranslationManager.Instance.GetKey(FriendshipManager.CST_NEW_YEAR_TIMER_TEXT_UNIT_PLURAL);

            var timerText = TranslationManager.Instance.GetKey(FriendshipManager.CST_NEW_YEAR_TIMER_TEXT, key, time.Minutes.ToString(), minutesText);
            waitTimeText.text = timerText;
        }
        else
        {
            var timerText = TranslationManager.Instance.GetKey(FriendshipManager.CST_NEW_YEAR_TIMER_TEXT, key, time.Minutes.ToString(), time.Seconds.ToString());
            waitTimeText.text = timerText;
        }
    }
}
