/*
 * Holds one cancel action at a time: showing a popup stores it, Cancel hides the panel and runs it
 * once, and Close hides the panel without running it.
 */
using System;
using TMPro;
using UnityEngine;

/// <summary>A popup message with a cancel button, whose action runs when it is pressed.</summary>
public class PopUpMessageHandler : MonoBehaviour
{
    public GameObject panel;
    public TMP_Text messageText;

    private Action cancelled;

    public void DisplayCancellablePopUp(string message, Action onCancel)
    {
        // A second call replaces the earlier action, which then never runs.
        cancelled = onCancel;
        if (messageText != null) messageText.text = message;
        if (panel != null) panel.SetActive(true);
    }

    public void Cancel()
    {
        if (panel != null) panel.SetActive(false);
        Action action = cancelled;
        // Cleared before invoking, so a second Cancel, or one set off by the action itself, does
        // not run it again.
        cancelled = null;
        action?.Invoke();
    }

    public void Close()
    {
        cancelled = null;
        if (panel != null) panel.SetActive(false);
    }
}
