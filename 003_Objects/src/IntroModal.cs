using System;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;

/// <summary>
/// The intro a panel shows the first time the player opens it: opened once a panel (remembered
/// in the player prefs), the listeners show it.
/// </summary>
public static class IntroModal
{
    private const string SEEN_KEY = "IntroModal.Seen.";

    /// <summary>Raised with the panel whose intro opens.</summary>
    public static event Action<TaskPanel> OnModalOpened;

    public static bool HasSeen(TaskPanel panel) => PlayerPrefs.GetInt(SEEN_KEY + panel.GetType().Name, 0) == 1;

    /// <summary>Opens the panel's intro, unless the player has seen it.</summary>
    public static void OpenModal(TaskPanel panel)
    {
        if (HasSeen(panel)) return;
        PlayerPrefs.SetInt(SEEN_KEY + panel.GetType().Name, 1);
        OnModalOpened?.Invoke(panel);
    }
}
