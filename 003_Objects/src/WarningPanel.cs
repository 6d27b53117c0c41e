using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A warning shown before joining or making a room, with a "don't show again" toggle whose state
/// goes to the callback when the player goes on.
/// </summary>
public abstract class WarningPanel<T> : Singleton<T> where T : WarningPanel<T>
{
    public GameObject panel;
    public Toggle skipToggle;

    public bool ForCreating { get; private set; }

    private Action<bool> skipped;

    public void Open(bool create, Action<bool> skippedNextTime)
    {
        ForCreating = create;
        skipped = skippedNextTime;
        if (panel != null) panel.SetActive(true);
    }

    public void Continue()
    {
        if (panel != null) panel.SetActive(false);
        skipped?.Invoke(skipToggle != null && skipToggle.isOn);
    }
}
