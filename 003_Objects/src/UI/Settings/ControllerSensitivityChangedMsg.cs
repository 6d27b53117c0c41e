using System;

namespace UI.Settings
{
    /// <summary>A sensitivity value of the settings.</summary>
    public readonly struct rs
    {
        public readonly float value;

        public rs(float value) => this.value = value;
    }

    /// <summary>The controller's sensitivity changed: the new value.</summary>
    public class ControllerSensitivityChangedMsg
    {
        public readonly rs sensitivity;

        public ControllerSensitivityChangedMsg(rs sensitivity) => this.sensitivity = sensitivity;
    }

    /// <summary>The game's UI images (the input prompts); refreshed when the controls change.</summary>
    public static class GameUI
    {
        public static event Action UIImagesRefreshed;

        public static void RefreshUIImages() => UIImagesRefreshed?.Invoke();
    }
}
