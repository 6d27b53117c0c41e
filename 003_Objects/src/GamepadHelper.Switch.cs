/// <summary>A helper's button switched on or off for the gamepad.</summary>
public partial class GamepadHelper
{
    /// <summary>The helper's button can (true) or can no longer (false) be pressed; its highlight follows.</summary>
    public void SwitchButton(bool on)
    {
        if (onButtonClick != null) onButtonClick.interactable = on;
        disableHighlight = !on;
        if (!on && highlight != null) highlight.enabled = false;
    }
}
