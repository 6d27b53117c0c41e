using UnityEngine;

/// <summary>The settings' view of the player's hardware: a mobile device or a desktop.</summary>
public static class NewSettingsHandler
{
    public enum Hardware
    {
        Desktop,
        Mobile
    }

    public static Hardware userHardwareType => Application.isMobilePlatform ? Hardware.Mobile : Hardware.Desktop;
}
