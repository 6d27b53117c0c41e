/*
 * Counts down to the end of the next event, and the finish callback runs Load again, so the badge
 * moves to the following event or stops with its callback cleared when none is left.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Events Menu Timer. Checks the time of current Event. 
/// </summary>
public class EventMenuTimer : MainMenuTimer
{
    [SerializeField] private EventPopup eventPopup;
    
    public override void Load()
    {
        base.Load();

        StopTimer();
        
        var nextEvent = EventsHandler.Instance.GetNextEvent();
        
        if (nextEvent != null)
        {
            RunTimer(nextEvent.endDate, () => { Load(); });
        }
        else
        {
            StopTimer(false);
        }
    }

    public override bool CanShow()
    {
        var baseValid = base.CanShow();
        if (!baseValid)
            return false;

        // Check for any upcoming event
        var anyEvent = EventsHandler.Instance.GetAnyNextEvent();

        return anyEvent != null;
    }

    public void ShowEvent()
    {
        // Clearing first means that after a click the countdown's end no longer reloads the badge.
        ClearTimerFinishedCallback();
        eventPopup.OpenEventPanel();
    }
}
