using UnityEngine.UI;

/// <summary>
/// The settings menu's controls that other handlers read.
/// </summary>
public class SettingsMenu : Singleton<SettingsMenu>
{
    public Slider ingameMicrophoneSlider;
}
