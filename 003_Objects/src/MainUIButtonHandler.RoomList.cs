using UnityEngine;

public partial class MainUIButtonHandler
{
    /// <summary>Whether the button's last action (a refresh, a search) went through.</summary>
    public bool lastActionSuccess = true;

    /// <summary>Whether the button was clicked once already (a second click plays).</summary>
    public bool clickedOnce;

    /// <summary>Turns the button on (pressable) or off.</summary>
    public void SetUIButtonState(bool on) => interactable = on;

    /// <summary>Shows the label, translated first when asked.</summary>
    public void SetUIButtonLabel(string label, bool translate = false) => SetText(translate ? label.L() : label);

    public void Unhighlight() => TiltButton(false);

    /// <summary>Presses the button.</summary>
    public void CallPlay() => Button.onClick.Invoke();
}
