using System;
using UnityEngine;

/// <summary>
/// The game's popups: the popup shown now (texts, icon and what each of its two buttons does).
/// </summary>
public partial class PopupManager : Singleton<PopupManager>
{
    /// <summary>
    /// A popup with up to two buttons; an empty button text is a button not shown.
    /// </summary>
    public class ActionPopup
    {
        public string bottomMessage, firstButton, secondButton, header, text;
        public Sprite icon;
        public Action onFirstButton, onSecondButton;
    }

    /// <summary>Set while the player is switching to another account.</summary>
    public static bool IsSwitchingUser;

    /// <summary>The popup shown now; null when none is.</summary>
    public static ActionPopup Current { get; private set; }

    public static void ShowActionPopup(string bottomMessage, string firstButton, string secondButton, string header, string text,
        Sprite icon, Action onFirstButton, Action onSecondButton)
    {
        Current = new ActionPopup
        {
            bottomMessage = bottomMessage, firstButton = firstButton, secondButton = secondButton, header = header, text = text,
            icon = icon, onFirstButton = onFirstButton, onSecondButton = onSecondButton
        };
        Debug.Log($"[Popup] {header}: {text}");
    }

    /// <summary>Presses the shown popup's first (0) or second button: the popup closes and the button's action runs.</summary>
    public static void Press(int button)
    {
        var popup = Current;
        if (popup == null)
            return;
        Current = null;
        (button == 0 ? popup.onFirstButton : popup.onSecondButton)?.Invoke();
    }
}
