/*
 * Picks what the flight pass badge shows from the player's pass data. SetFirstPass resets the
 * badge to its defaults when there is no pass data. Otherwise it looks only at the first
 * configured pass: it either counts down to that pass's start with its icon and border, or falls
 * back to a saved, unended pass. That fallback counts down to the saved pass's end and calls
 * SetFirstPass again when it finishes. ShowFlightPass opens the pass or portal screen on click.
 */
using System.Collections.Generic;
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.UI;
using Managers;
using Handlers;

/// <summary>
/// FlightPass Menu Timer. Checks the time of current Flight Pass and checks if player has purchased it.
/// </summary>
public class FlightPassMenuTimer : MainMenuTimer
{
    /// <summary>
    /// Restored onto the border when the player has no flight pass data.
    /// </summary>
    [Header("Flight UI")]
    [SerializeField] private Sprite defaultSprite;

    [SerializeField] private Color defaultColor;

    /// <summary>
    /// Reset to 0 before the loop; its string form is the key looked up in player.flightPasses.
    /// </summary>
    private int passIndex;
    
    public override void Load()
    {
        base.Load();
        SetFirstPass();
    }

    public void SetFirstPass()
    {
        StopTimer();
        
        var player = PlayerManager.Instance.GetData();
        var currentFlightPasses = player.FlightPassData;
        if (currentFlightPasses == null)
        {
            SetNotice(false);
            border.sprite = defaultSprite;
            border.color = defaultColor;
            icon.sprite = null;
            return;
        }
        
        var passes = DataHandler.externalData.flightpasses;
        PeacockSOInfo tempPass = null;
        passIndex = 0;
        var hasAnyOnGoingFlights = false;
        // Every path through this loop breaks, so only the first pass in the list is checked.
        foreach (var pass in passes)
        {
            SetNotice(false);
            
            if (!pass.IsActivated())
                break;
            
            // With entry "0" at 3 and a pass unlockedLevel of 5, the check 5 >= 3 holds and the
            // loop ends with no pass chosen.
            if (player.flightPasses.TryGetValue(passIndex.ToString(), out var numFlightPass) && pass.unlockedLevel >= numFlightPass)
                break;

            // Any stored value at or below the pass's unlockedLevel turns on the "Claim Rewards!"
            // notice. SetNotice also stops the timer.
            foreach (var (_, value) in player.flightPasses)
            {
                if (pass.unlockedLevel < value)
                    continue;
                
                hasAnyOnGoingFlights = true;
                SetNotice(true, Localization.GET("Claim Rewards!", true, "Claim Rewards!"));
                break;
            }

            tempPass = pass;
            break;
        }

        if (tempPass == null)
        {
            // HasAnyOnGoingFlights also starts the saved pass's countdown and activates the badge
            // when it returns true.
            if (!HasAnyOnGoingFlights())
            {
                gameObject.SetActive(false);
                return;
            }

            // With a saved pass running, the badge stays shown with its timer unless the loop
            // above found claimable progress.
            if (!hasAnyOnGoingFlights)
            {
                gameObject.SetActive(true);
                return;
            }
            
            timerText.gameObject.SetActive(false);
            StopTimer();
            return;
        }
        
        if (border != null && !string.IsNullOrEmpty(currentFlightPasses.border))
            border.sprite = SpriteDownload.GetSpriteDownload($"{AssetBundlesHandler.Instance.universalPath}/{currentFlightPasses.border}");

        if (icon != null)
        {
            SpriteDownload sprite =
                SpriteDownload.GetSpriteDownload($"{AssetBundlesHandler.Instance.menuIconsPath}/{tempPass.icon}");
            icon.sprite = sprite;
            icon.enabled = true;
        }

        var setDate = tempPass.startDate;
        RunTimer(setDate, null);
        gameObject.SetActive(true);
    }

    private bool HasAnyOnGoingFlights()
    {
        // Get Saved Also
        var savedFlightPasses = PlayerCache.Instance.GetData(PlayerManagerHelper.GetPlayerFlightPass());
        // A missing or empty cache entry becomes an empty dictionary, so the loop below finds
        // nothing and the method returns false.
        var savedFlightPassData = string.IsNullOrEmpty(savedFlightPasses)
            ? new Dictionary<string, PlayerFlightPasses>()
            : JSON.Parse(savedFlightPasses).Decode<Dictionary<string, PlayerFlightPasses>>();

        
        foreach (var (key, value) in savedFlightPassData)
        {
            if (value.ended)
                continue;

            var setDate = value.endDate;
            setTime = TutorialsHelper.TimeStampToDateTime(setDate);
            // SetFirstPass as the callback rebuilds the badge once the saved pass ends.
            RunTimer(setDate, SetFirstPass);
            gameObject.SetActive(true); 
            return true;
        }

        return false;
    }

    /// <summary>
    /// When the user clicks on the flight pass callback
    /// </summary>
    public void ShowFlightPass()
    {
        // The callback is cleared even when one of the checks below returns early.
        ClearTimerFinishedCallback();

        if (PopupCanvas.Instance.IsOpen || FTUE.IsInFTUE())
            return;

        if (this.IsOpenBlocker())
            return;

        var flights = PlayerManager.Instance.GetData().FlightPassData;
        if (flights == null)
            return;

        // The portal screen opens instead once the pass data reports its last state.
        if (!flights.isLastState)
            this.OpenFlightPassScreen();
        else
            this.OpenPortalScreen();
    }
}
